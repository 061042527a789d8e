/*
 * Tracks the highlighted main-menu entry and draws the menu with two animated markers beside it.
 * NavUp and NavDown step through MMItem in declaration order, move both markers 42 pixels per
 * entry, and skip Buy when the game is not in trial mode. Update advances the marker animation
 * every 150 ms. It also moves the highlight off Buy if it is on Buy while the game is not in trial
 * mode. Init resets the highlight, timing and marker positions, and the static sprite batch must
 * be set before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace Beach_Paddle
{
    /// <summary>
    /// The order matches the menu rows from top to bottom, and navigation depends on it through ++
    /// and --.
    /// </summary>
    enum MMItem { Play, Multiplayer, Instructions, Credits, Buy, Quit };

    class BMainMenu
    {
        MMItem highlited;
        Texture2D t_mm, t_mmSansPurchase;
        BFrameAnimation left, right;
        double a_time;     // The absolute game time.
        int frame_no;
        Vector2 lpos, rpos;

        public static SpriteBatch sprite { get; set; }

        public BMainMenu(ref Texture2D ref_sprite, Texture2D mmSansPurchase, BFrameAnimation l, BFrameAnimation r)
        {
            t_mm = ref_sprite;
            t_mmSansPurchase = mmSansPurchase;
            left = l; right = r;
            highlited = MMItem.Play;
            a_time = 0;
            frame_no = 0;
            // These positions sit beside the Play row; each row below it is 42 pixels lower.
            lpos = new Vector2(470, 325);
            rpos = new Vector2(760, 325);
        }

        public void Init(GameTime gt)
        {
            highlited = MMItem.Play;
            a_time = gt.TotalGameTime.TotalMilliseconds;
            frame_no = 0;
            lpos = new Vector2(470, 325);
            rpos = new Vector2(760, 325);
        }

        public MMItem Highlighted { get { return highlited; } }

        public void NavUp()
        {
            if (highlited == MMItem.Play)
            { }
            else
            {
                lpos.Y -= 42;
                rpos.Y -= 42;
                highlited--;

                // The recursive call skips Buy. From Quit, one step lands on Buy and a second
                // lands on Credits, moving the markers 84 pixels in total.
                if (!Guide.IsTrialMode && highlited == MMItem.Buy)
                    NavUp();
            }
        }

        public void NavDown()
        {
            if (highlited == MMItem.Quit)
            { }
            else
            {
                lpos.Y += 42;
                rpos.Y += 42;
                highlited++;

                if (!Guide.IsTrialMode && highlited == MMItem.Buy)
                    NavDown();
            }
        }

        public void Update(GameTime gt)
        {
            // Four NavUp calls take Buy (index 4) back to Play (index 0), which also returns the
            // markers to y 325.
            if (!Guide.IsTrialMode && highlited == MMItem.Buy)
            {
                NavUp();
                NavUp();
                NavUp();
                NavUp();
            }

            if (a_time < gt.TotalGameTime.TotalMilliseconds)
            {
                ++frame_no;
                a_time += 150.0f;
            }
        }

        public void Draw()
        {
            // The trial image includes the purchase entry; the other image leaves it out.
            if (Guide.IsTrialMode)
            {
                sprite.Draw(t_mm, Vector2.Zero, Color.White);
            }
            else
            {
                sprite.Draw(t_mmSansPurchase, Vector2.Zero, Color.White);
            }

            left.Draw(lpos, frame_no);
            right.DrawHInv(rpos, frame_no);
        }
    }
}
