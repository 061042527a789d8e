/*
 * Models one ball, either the main playfield ball or a slower, larger one released from an enemy,
 * and moves it by heading and speed each tick. Update bounces it off the top and bottom limits,
 * optionally wobbles its heading, moves it, and records the position in a 20-slot history. Draw
 * then renders that history as a fading trail whose length grows with speed. Paddles steer the
 * ball by writing Direction and calling UpdateRally; power-ups write Speed, isMad, mad_count and
 * isShadow directly.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Beach_Paddle
{
    public class BBall
    {
        /// <summary>
        /// Shared by every ball and must be assigned before any Draw call.
        /// </summary>
        public static SpriteBatch sprite { get; set; }
        Vector2 pos, center;
        Rectangle bounds;
        int direction;
        Random rand;
        public int Direction
        {
            get { return direction; }
            // Wraps the heading into degrees: -30 becomes 330 and 370 becomes 10.
            set { direction = (value >= 0 ? value : 360 + value) % 360; }
        }
        /// <summary>
        /// rally_count goes up by two per paddle hit and is copied into rally_speed, which is added
        /// on top of speed when moving.
        /// </summary>
        float speed, rally_count;
        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        public Rectangle CBox
        {
            get { return bounds; }
        }
        Texture2D tex;
        public Vector2 Position
        {
            get { return pos; }
        }

        /// <summary>
        /// Most recent position is at index 0; DrawBall reads older slots for the trail.
        /// </summary>
        Vector2[] trailPos;
        /// <summary>
        /// Index of the oldest valid trail slot, from -1 (no history) up to 19.
        /// </summary>
        int trailCount;
        public bool isShadow;
        public bool isMad;

        float rally_speed;
        int mad_mul;
        public int mad_count;
        public BBall(ref Texture2D r_tex)
        {
            tex = r_tex;
            Reset();
        }

        /// <summary>
        /// Balls released from an enemy start at that enemy, move at 3 instead of 8, and have a
        /// 48-pixel box instead of 32.
        /// </summary>
        public BBall(ref Texture2D r_tex, BEnemy e)
        {
            isMad = false;
            tex = r_tex;
            pos = new Vector2(e.Position.X, e.Position.Y);
            speed = 3;

            center = new Vector2(24, 24);
            bounds = new Rectangle((int)(pos.X - center.X), (int)(pos.Y - center.Y), 48, 48);

            // The heading below writes the field directly: a pick of 400 gives 400 % 360 = 40, so
            // the start is always within 45 degrees of horizontal.
            rand = new Random(new Random().Next());

            // 45? either side of zero, with a bit of access to 90? either side too because the infamous horizontal bounce is so annoying -_-
            direction = (rand.Next(2) == 0 ? rand.Next(135, 225) : rand.Next(315, 405)) % 360;
            // Starting at -1 makes the first Update raise it to 0, so Draw never reads a slot that
            // was never filled.
            trailCount = -1;
            trailPos = new Vector2[20];
        }

        public void Reset()
        {
            speed = 8;
            rally_speed = 0f;
            rally_count = 0;
            // Starts the main ball at a fixed centre point with no rally bonus.
            pos = new Vector2(640, 360);

            center = new Vector2(16, 16);
            bounds = new Rectangle((int)(pos.X - center.X), (int)(pos.Y - center.Y), 32, 32);

            rand = new Random(new Random().Next());

            // 45? either side of zero, with a bit of access to 90? either side too because the infamous horizontal bounce is so annoying -_-
            direction = (rand.Next(2) == 0 ? rand.Next(135, 225) : rand.Next(315, 405)) % 360;
            isShadow = false;
            BEnemy.resetEnemySound();

            trailCount = -1;
            trailPos = new Vector2[20];
            isMad = false;
        }

        public void Update()
        {
            // Mirrors the heading across the horizontal axis, so 30 (down-right) becomes 330
            // (up-right).
            if (pos.Y > BLevel.CBottom || pos.Y < BLevel.CTop)
            {
                direction = 360 - direction;
            }

            if (isMad)
            {
                // Each tick while counting down, the heading drifts by 0 to 4 degrees in mad_mul's
                // direction; when the count runs out, a new 20-tick run starts with a fresh random
                // sign.
                if (mad_count-- > 0)
                {
                    direction += mad_mul * new Random().Next(5);
                }
                else
                {
                    mad_count = 20;
                    mad_mul = (new Random().Next() % 2 == 0) ? 1 : -1;
                }
            }

            // Degrees go clockwise on screen because Y grows downward, so 90 moves straight down.
            pos.X += (rally_speed + speed) * (float)Math.Cos(MathHelper.ToRadians(direction));
            pos.Y += (rally_speed + speed) * (float)Math.Sin(MathHelper.ToRadians(direction));

            bounds.X = (int)(pos.X - center.X);
            bounds.Y = (int)(pos.Y - center.Y);

            // Shifts the history back one slot from the end so no value is overwritten before it
            // is copied; the oldest entry drops off.
            for (int q = 18; q >= 0; q--)
            {
                trailPos[q + 1] = trailPos[q];
            }
            trailPos[0] = pos;
            trailCount++;
            if (trailCount > 19)
                trailCount = 19;
        }

        public void UpdateRally()
        {
            // Two increments per hit: after three hits the ball moves 6 pixels per tick faster.
            ++rally_count;
            ++rally_count;
            rally_speed = rally_count;
        }

        public void Draw()
        {
            if (isShadow)
            {
                DrawBall(BPShadowBall.t_ref, pos);
            }
            else
            {
                DrawBall(tex, pos);
            }
        }

        private void DrawBall(Texture2D tex, Vector2 pos)
        {
            Vector2 scaleVec = new Vector2(bounds.Width / (float)tex.Width, bounds.Height / (float)tex.Height);

            // One trail image per unit of speed above 3, never more than the history holds: speed
            // 8 with no rally gives 5.
            int maxCount = (int)(speed + rally_speed) - 3;
            if (maxCount < 0)
                maxCount = 0;

            if (maxCount > trailCount)
                maxCount = trailCount;

            // Draws oldest first so the ball itself (i == 0) lands on top.
            for (int i = maxCount; i >= 0; i--)
            {
                Vector2 curScale;
                float curOpac;
                if (i == 0)
                {
                    curScale = scaleVec;
                    curOpac = 1f;
                }
                else
                {
                    // With maxCount 5, slot 5 gets opacity and scale 0 and slot 1 gets 0.8; i == 0
                    // is handled apart, so maxCount 0 never divides.
                    curOpac = 1f - i / (float)maxCount;
                    curScale = new Vector2(scaleVec.X * (1f - (float)i / (float)maxCount), scaleVec.Y * (1f - (float)i / (float)maxCount));
                }
                // Origin at center means trailPos holds the ball's centre, matching how bounds is
                // placed.
                sprite.Draw(tex, trailPos[i], null, new Color(1f, 1f, 1f, curOpac), 0.0f, center, curScale, SpriteEffects.None, 0.0f);
            }
        }
    }
}
