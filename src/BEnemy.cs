/*
 * Runs a beach enemy that patrols back and forth along a straight line, draws its animation facing
 * its heading, and bounces the ball off its hitbox. The constructor sets the sprite, hitbox and
 * speed for each type through CreateEnemy. Update then moves the position on a millisecond clock
 * and keeps the hitbox following it, Draw uses the same heading to pick the facing, and
 * IntersectThenChangeDir tests against that hitbox. A static countdown shared by all enemies
 * controls when the touch sound may play.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
namespace Beach_Paddle
{
    public class BEnemy
    {
        /// <summary>
        /// Shared animations for cat, crab, starfish and squirrel, in that order. CreateEnemy
        /// copies the reference, so these must be set before any enemy is built.
        /// </summary>
        public static BFrameAnimation e1 { get; set; }
          
        public static BFrameAnimation e2 { get; set; }
          
        public static BFrameAnimation e3 { get; set; }
          
        public static BFrameAnimation e4 { get; set; }

        /// <summary>
        /// Seconds left before the touch sound may play again. It is static, so every enemy's
        /// Update subtracts the frame time from the same counter, and resetEnemySound refills it.
        /// </summary>
        private static double no_sound = 0;
             
        private EType type;
        private int mov_time;
        private int dir, dist, travelled;
        /// <summary>
        /// Game time in milliseconds at which the next movement step is due.
        /// </summary>
        private double a_time;
        private float frame_time, frame;
        private BFrameAnimation asset;

        /// <summary>
        /// Hitbox in screen pixels, kept at pos plus addBounds.
        /// </summary>
        public Rectangle bounds;
        public Rectangle actualBounds;

        private int invis_flag, untouch_flag, rest_flag;
        public Vector2 pos;
        public Vector2 Position
        {
            get
            {
                return pos;
            }
        }
        public Vector2 addBounds;
        public Vector2 actualAddBounds;
        public Vector2 scale;
        //alter these after increasing or decreasing speed
        public int pix_add;

        private void CreateEnemy(Vector2 position)
        {
            switch (type)
            {
                case EType.cat:
                    {   
                        asset = BEnemy.e1;
                        addBounds = new Vector2(17, 6);
                        bounds = new Rectangle((int)position.X+17, (int)position.Y+6, 36, 53);
                        mov_time = 20;
                        pix_add = 3;
                        frame_time = 0.5f;
                        break;
                    }
                case EType.crab:
                    {   
                        asset = BEnemy.e2;
                        addBounds = new Vector2(8, 1);
                        bounds = new Rectangle((int)position.X + 8, (int)position.Y + 1, 48, 57);
                        mov_time = 30;
                        pix_add = 2;
                        frame_time = 0.4f;
                        break;
                    }
                case EType.starfish:
                    {
                        asset = BEnemy.e3;
                        addBounds = new Vector2(5, 1);
                        bounds = new Rectangle((int)position.X + 5, (int)position.Y + 1, 49, 59);
                        mov_time = 30;
                        pix_add = 1;
                        frame_time = 0.3f;
                        break;
                    }
                case EType.squirrel:
                    {
                        asset = BEnemy.e4;
                        addBounds = new Vector2(10, 1);
                        bounds = new Rectangle((int)position.X + 10, (int)position.Y + 1, 47, 58);
                        mov_time = 20;
                        pix_add = 2;
                        frame_time = 0.5f;
                        break;
                    }
            }
            // Unscaled copies taken here let repeated setScale calls scale from these originals
            // rather than compounding.
            actualBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            actualAddBounds = new Vector2(addBounds.X, addBounds.Y);
            scale = new Vector2(1.0f, 1.0f);
        }
        
        public BEnemy(EType e_type, Vector2 position, int direction, int distance, GameTime time)
        {
            type = e_type;
            // The stored heading is the opposite of the one given. For example, direction 0
            // becomes 180, so the first steps go left (cos 180 = -1) and the sprite draws
            // mirrored.
            dir = (direction + 180) % 360;
            dist = distance;
            pos = position;
            invis_flag = untouch_flag = rest_flag = 0;
            a_time = time.TotalGameTime.TotalMilliseconds;
            frame = 0;
            travelled = 0;
            CreateEnemy(position);
        }

        public void Update(GameTime gt)
        {
            no_sound -= gt.ElapsedGameTime.TotalSeconds;
            // Makes at most one step per call, because a_time advances by mov_time. A cat (20 ms,
            // 3 px) moves up to 150 px per second. If calls fall behind, it steps on every call
            // until a_time catches up.
            if (a_time < gt.TotalGameTime.TotalMilliseconds)
            {
                frame += frame_time;
                a_time += mov_time;
                travelled += pix_add;
                // After more than dist pixels the count restarts and the heading turns 180
                // degrees, which gives the back-and-forth patrol.
                if (travelled > dist)
                {
                    travelled = 0;
                    dir = (dir + 180) % 360;
                }
                pos.X += pix_add * (float)Math.Cos(MathHelper.ToRadians(dir));
                pos.Y += pix_add * (float)Math.Sin(MathHelper.ToRadians(dir));
                bounds.X = (int)(pos.X + addBounds.X);
                bounds.Y = (int)(pos.Y + addBounds.Y);
            }
        }
        public void Draw()
        {
            // Headings 90 to 269 give quarter 1 or 2, the leftward half, which draws the sprite
            // flipped horizontally.
            int quarter = dir / 90;
            if (quarter == 1 || quarter == 2)
            {
                asset.DrawHInvScale(pos, (int)frame, scale);
            }
            else
            {
                asset.DrawScale(pos, (int)frame, scale);
            }
        }

        /// <summary>
        /// Sets the next step time in milliseconds. Passing the current total game time skips the
        /// steps that would otherwise fire in a burst after time passed without Update.
        /// </summary>
        public void StablizeFrame(double time)
        { 
            a_time = time;
        }

        public bool IntersectThenChangeDir(BBall ball)
        {
            // While untouch_flag is above zero the ball is ignored and the flag drops by one per
            // call, so after a hit the next 100 calls cannot bounce again.
            if (untouch_flag == 0)
            {
                // Strict overlap test of the ball's box against the hitbox, so boxes that only
                // share an edge do not count.
                if (ball.CBox.X < bounds.Right && ball.CBox.Right > bounds.X && ball.CBox.Y < bounds.Bottom && ball.CBox.Bottom > bounds.Y)
                {
                 
                    
                    if (ball.CBox.Y < bounds.Bottom && ball.CBox.Bottom > bounds.Y)
                    {
                        // Mirrors the heading top to bottom; for example, 30 becomes 330.
                        ball.Direction = 360 - ball.Direction;
                    }
                    // With the flip above, reversing a hit on the left or right side (the narrower
                    // overlap) mirrors the heading left to right.
                    Rectangle overlap = Rectangle.Intersect(ball.CBox, bounds);
                    if (overlap.Width < overlap.Height)
                    {
                        ball.Direction = ball.Direction - 180;
                    }
                    untouch_flag = 100;
                    // The bounce and the true return happen even while the sound is held back.
                    if (no_sound <= 0)
                        BSoundManager.sharedManager.playSound(BPSound.EnemyTouch);
                    return true;
                }
            }
            else
            {
                untouch_flag--;
            }
            return false;
        }

        /// <summary>
        /// Example: a cat hitbox of 36 by 53 at scale (0.5, 0.5) becomes 18 by 26 with offset (8.5,
        /// 3). bounds.X and Y move to the new offset only on the next movement step in Update.
        /// </summary>
        public void setScale(Vector2 vec)
        {
            bounds.Height = (int)(actualBounds.Height * vec.Y);
            bounds.Width = (int)(actualBounds.Width * vec.X);
            addBounds.X = actualAddBounds.X * vec.X;
            addBounds.Y = actualAddBounds.Y * vec.Y;
            scale = vec;
        }

        public static void resetEnemySound()
        {
            // Silences the enemy touch sound for the next two seconds of counted time.
            no_sound = 2;
        }
    }
}
