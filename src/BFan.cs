/*
 * Models a fan that sweeps back and forth and steers a ball passing in front of it. Update moves
 * the sweep angle one degree per 20 ms of game time, between a start angle and that angle plus the
 * sweep width. GushBall then checks whether the ball lies inside a 60-degree cone within the
 * effect radius, and if so turns the ball's heading toward the fan's current facing. StablizeFrame
 * resets the fan's clock after a pause.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Beach_Paddle
{
    class BFan
    {
        Vector2 pos;
        int dir, turn_angle, frame, cur_dir, sweep_step, change_dir, radius;
        double a_time;     // The absolute game time.
        float xInc, yInc;
        Rectangle bounds;
        float diff, dist;

        public static BFrameAnimation fan { get; set; }

        public BFan(Vector2 position, int direction, int max_angle, int power, int effect_dist, GameTime gt)
        {
            pos = position;
            radius = effect_dist;
            // The given direction is flipped by 180 degrees. For example, 90 gives 270, and a
            // max_angle of 40 then makes the sweep run from 270 to 310.
            dir = cur_dir = (180 + direction) % 360;
            turn_angle = max_angle + cur_dir;
            a_time = gt.TotalGameTime.TotalMilliseconds;
            sweep_step = 1;
            change_dir = power;
            // A 64-pixel box at pos; its center is the point used for the distance and angle
            // tests.
            bounds = new Rectangle((int)pos.X, (int)pos.Y, 64, 64);
        }

        public void StablizeFrame(double time) { a_time = time; }

        public void Update(GameTime gt)
        {
            // At most one step is taken per call, so a lagging clock is made up over several
            // frames. StablizeFrame keeps a pause from turning into a run of catch-up steps.
            if (a_time < gt.TotalGameTime.TotalMilliseconds)
            {
                a_time += 20.0;
                cur_dir += sweep_step;
                ++frame;

                if (cur_dir >= turn_angle)
                    sweep_step = -1;
                else if (cur_dir <= dir)
                    sweep_step = 1;

                xInc = change_dir * (float)Math.Cos(MathHelper.ToRadians(cur_dir));
                yInc = change_dir * (float)Math.Sin(MathHelper.ToRadians(cur_dir));
            }
        }

        public void GushBall(BBall ball)
        {
            dist = (int)Math.Sqrt(Math.Pow((ball.CBox.Center.X - bounds.Center.X), 2) + Math.Pow((ball.CBox.Center.Y - bounds.Center.Y), 2));
            // This gives the angle from the ball toward the fan; adding 180 and subtracting the
            // facing gives the ball's offset from the fan's axis. For example, with a facing of 0
            // and the ball directly to the right, atan2(0, negative) is 180, and 180 + 180 - 0 =
            // 360 becomes 0, inside the cone. The offset is then brought into -180 to 180.
            diff = MathHelper.ToDegrees((float)Math.Atan2(bounds.Center.Y - ball.CBox.Center.Y, (bounds.Center.X - ball.CBox.Center.X)));
            diff = (180f + diff - cur_dir) % 360f;
            diff = (diff > 180) ? diff - 360 : (diff < -180) ? diff + 360 : diff;
            if (diff < 30 && diff > -30 && dist < radius)
            {
                diff = ball.Direction - ((180 + cur_dir) % 360);
                diff = (diff < 0) ? 360 + diff : diff;
                // Example: a cur_dir of 270 makes the reference angle 90. A Direction of 120 gives
                // a difference of 30, which is under 180, so power is added and the heading turns
                // toward 270.
                ball.Direction += ((diff < 180) ? change_dir : -change_dir);
            }
        }

        public void Draw() { fan.Draw(pos, cur_dir, frame); }
    }
}
