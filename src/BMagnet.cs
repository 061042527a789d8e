/*
 * Models a magnet that sweeps back and forth and pulls a passing ball's heading back toward
 * itself. It shares the fan's sweep: one degree per 20 ms between the flipped start angle and that
 * angle plus the sweep width, with StablizeFrame to reset the clock after a pause. AttractBall
 * uses the same 60-degree cone and radius test as the fan but turns the ball the other way, toward
 * the reverse of the magnet's facing.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Beach_Paddle
{
    class BMagnet
    {
        Vector2 pos;
        int dir, turn_angle, cur_dir, sweep_step, change_dir, radius;
        double a_time;     // The absolute game time.
        float xInc, yInc;
        Rectangle bounds;
        float diff, dist;

        public static BFrameAnimation magnet { get; set; }

        public BMagnet(Vector2 position, int direction, int max_angle, int power, int effect_dist, GameTime gt)
        {
            pos = position;
            radius = effect_dist;
            dir = cur_dir = (180 + direction) % 360;
            turn_angle = max_angle + cur_dir;
            a_time = gt.TotalGameTime.TotalMilliseconds;
            sweep_step = 1;
            change_dir = power;
            // A 44-pixel box whose center is the point used for the distance and angle tests.
            bounds = new Rectangle((int)pos.X, (int)pos.Y, 44, 44);
        }

        public void StablizeFrame(double time) { a_time = time; }

        public void Update(GameTime gt)
        {
            if (a_time < gt.TotalGameTime.TotalMilliseconds)
            {
                // At most one step is taken per call, so a lagging clock is made up over later
                // frames.
                a_time += 20.0f;
                cur_dir += sweep_step;

                if (cur_dir >= turn_angle)
                    sweep_step = -1;
                else if (cur_dir <= dir)
                    sweep_step = 1;

                xInc = change_dir * (float)Math.Cos(MathHelper.ToRadians(cur_dir));
                yInc = change_dir * (float)Math.Sin(MathHelper.ToRadians(cur_dir));
            }
        }

        public void AttractBall(BBall ball)
        {
            dist = (int)Math.Sqrt(Math.Pow((ball.CBox.Center.X - bounds.Center.X), 2) + Math.Pow((ball.CBox.Center.Y - bounds.Center.Y), 2));
            diff = MathHelper.ToDegrees((float)Math.Atan2(bounds.Center.Y - ball.CBox.Center.Y, (bounds.Center.X - ball.CBox.Center.X)));
            diff = (180f + diff - cur_dir) % 360f;
            diff = (diff > 180) ? diff - 360 : (diff < -180) ? diff + 360 : diff;
            if (diff < 30 && diff > -30 && dist < radius)
            {
                diff = ball.Direction - ((180 + cur_dir) % 360);
                diff = (diff < 0) ? 360f + diff : diff;
                // Example: a cur_dir of 270 makes the reference angle 90. A Direction of 120 gives
                // a difference of 30, so power is subtracted and the heading turns toward 90.
                ball.Direction += ((diff < 180) ? -change_dir : change_dir);
            }
        }

        /// <summary>
        /// The rotation passed is cur_dir plus 90, and the frame is always 0.
        /// </summary>
        public void Draw() { magnet.Draw(pos, 90 + cur_dir, 0); }
    }
}
