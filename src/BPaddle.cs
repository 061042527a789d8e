/*
 * Models one paddle on the left or right side: its position, hitbox, speed, score and the fan and
 * magnet devices drawn beside it. Movement shifts the sprite, hitbox and device positions
 * together, and isInverse swaps the up and down controls. The ChangeIfIntersect methods decide
 * whether the ball has reached the paddle and, on contact, set the ball's heading from how far
 * off-centre it struck. The fan and magnet methods nudge the ball's heading each call while it is
 * in range, and Draw renders the paddle, a short hit animation and any active device.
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
    public class BPaddle
    {
        /// <summary>
        /// These statics are shared by both paddles and must be assigned before Draw or the score
        /// methods run.
        /// </summary>
        static public SpriteBatch sprite { get; set; }
        static public SpriteFont font;
        static public BFrameAnimation magnet { get; set; }
        static public BFrameAnimation fan { get; set; }
        static public BFrameAnimation pad { get; set; }

        public int Score { get; set; }

        public bool isInverse;

        public int speed;
        private PaddlePos side;
        public Vector2 pos, score_pos;
        public Vector2 scale;
        private int frame_no;
        private int ball_dist;
        public float halfHeight;

        public float magRot;
        // Hitbox of the paddle
        public Rectangle bounds;
        /// <summary>
        /// Only a thin 5-pixel strip on the playfield side counts for collisions, not the whole
        /// sprite.
        /// </summary>
        public Rectangle CBox
        {
            get { return bounds; }
        }
        Color score_col;
        String score_str;

        /// <summary>
        /// Largest deflection in degrees, reached when the ball strikes the paddle's very end.
        /// </summary>
        private float MAX_ANGLE = 75.0f;

        private Vector2 fanPos, magPos;
        public bool fan_flag, mag_flag;
        private int fan_frame;

        public bool vibOn;
        /// <summary>
        /// Set to 1 on each hit that also starts gamepad vibration.
        /// </summary>
        public float vibtime;
        Vector2 tmppos = new Vector2();

        public BPaddle(PaddlePos side)
        {
            this.side = side;
            speed = 10;

            this.isInverse = false;

            switch (side)
            {
                case PaddlePos.Left:
                    pos = new Vector2(229, 384);
                    magPos = new Vector2(269, 450);
                    fanPos = new Vector2(239, 420);
                    // Collision strip starts at the paddle's full 148-pixel height, shrunk to 111
                    // below once the 0.75 scale is applied.
                    bounds = new Rectangle(calculateBoundsX(), calculateBoundsY(),5, 148);
                    score_pos = new Vector2(610, 30);
                    score_col = Color.Wheat;
                    magRot = 90.0f;
                    break;
                case PaddlePos.Right:
                    pos = new Vector2(902, 384);
                    magPos = new Vector2(1016, 450);
                    fanPos = new Vector2(976, 420);
                    bounds = new Rectangle(calculateBoundsX(), calculateBoundsY(), 5, 148);
                    score_pos = new Vector2(660, 30);
                    score_col = Color.Wheat;
                    magRot = 270.0f;
                    break;
            }
            scale = new Vector2(1.0f, 0.75f);
            bounds.Height = (int)(bounds.Height * scale.Y);
            fan_flag = mag_flag = false;
            Score = 0;
            frame_no = 0;
            // With 111 pixels this is 55.5, the furthest the ball's centre may sit from the
            // paddle's centre and still be hit.
            halfHeight = bounds.Height / 2f;
            vibOn = false;
            vibtime = -1f;
        }

        private int calculateBoundsX()
        {
            if (side == PaddlePos.Left)
            {
                // Horizontal offset that puts the strip on the inner face of the sprite; the right
                // paddle's sprite is drawn mirrored.
                return (int)pos.X + 28;
            }
            else
            {
                return (int)pos.X + 116;
            }
        }

        private int calculateBoundsY()
        {
            return (int)pos.Y;
        }

        public void SetAI(int difficulty)
        {
            // The difficulty value becomes the paddle speed directly.
            speed = difficulty;
        }

        private void up(float friction)
        {
            // The limit is checked before moving, so the paddle can pass -20 by up to one step;
            // down does the same at 650.
            if (pos.Y > -20.0f)
            {
                // At speed 10 and friction 1 this is 15 pixels; fan and magnet move by the same
                // amount so they stay beside the paddle.
                float move = speed * friction * 1.5f;

                pos.Y -= move;

                bounds.Y = calculateBoundsY();

                fanPos.Y -= move;
                magPos.Y -= move;
            }
        }

        private void down(float friction)
        {
            if (pos.Y < 650F)
            {
                float move = speed * friction * 1.5f;

                pos.Y += move;

                bounds.Y = calculateBoundsY();

                fanPos.Y += move;
                magPos.Y += move;
            }
        }

        public void MoveUp(float friction)
        {
            // When isInverse is set, pressing up moves the paddle down and the reverse.
            if (!isInverse) up(friction);
            else down(friction);
        }

        public void MoveDown(float friction)
        {
            if (!isInverse) down(friction);
            else up(friction);
        }
        public void Draw()
        {
            // A hit sets frame_no to 20; each Draw lowers it, so frame_no / 5 steps through frames
            // 3, 2, 1 and 0 and then stays on 0.
            frame_no--;
            if (frame_no <= 0)
                frame_no = 0;

            switch (side)
            {
                case PaddlePos.Left:
                    pad.DrawScale(pos, frame_no / 5, scale);
                    break;
                case PaddlePos.Right:
                    pad.DrawHInvScale(pos, frame_no / 5, scale);
                    break;
            }

            // The magnet turns toward the ball; the fan faces the playfield.
            if (mag_flag)
                magnet.Draw(magPos, magRot, 0);
            if (fan_flag)
                fan.Draw(fanPos, side == PaddlePos.Left ? 0.0f : 180.0f, fan_frame++);
        }

        /// <summary>
        /// Shared scratch value reused by all three collision methods.
        /// </summary>
        float diff;
        public bool ChangeIfIntersectLeft(BBall ball, ref bool hit, PlayerIndex p1)
        {
            // Returns false only when the ball has reached the paddle's face but lies outside its
            // height; true means either no contact yet or a hit.
            if (ball.CBox.X <= bounds.Right)
            {
                diff = bounds.Center.Y - ball.CBox.Center.Y;
                if (diff > halfHeight || diff < -halfHeight)
                {
                    return false;
                }
                // Ball centre 27.75 above a 55.5 half-height gives 37.5 degrees; Direction -37
                // becomes 323, up and to the right. A ball below centre gets a positive angle and
                // goes down-right.
                diff = (diff / halfHeight) * MAX_ANGLE;

                ball.Direction = -(int)diff;
                ball.UpdateRally();

                frame_no = 20;

                BSoundManager.sharedManager.playSound(BPSound.LeftPaddle);
                GamePad.SetVibration(p1, 1f, 1f);
                vibOn = true;
                vibtime = 1f;
                // true marks the left paddle as the last to hit; the right paddle sets it false.
                hit = true;
            }
            return true;
        }

        public bool ChangeIfIntersectRight(BBall ball, ref bool hit)
        {
            if (ball.CBox.Right >= bounds.X)
            {
                // Distance is measured the other way round, so the same off-centre hit mirrors the
                // left paddle's result.
                diff = ball.CBox.Center.Y - bounds.Center.Y;
                if (diff > halfHeight || diff < -halfHeight)
                {
                    return false;
                }
                diff = (diff / halfHeight) * MAX_ANGLE;

                // Ball 27.75 above centre gives -37, so Direction 217: up and to the left.
                ball.Direction = 180 - (int)diff;
                ball.UpdateRally();

                frame_no = 20;

                BSoundManager.sharedManager.playSound(BPSound.RightPaddle);

                hit = false;
            }
            return true;
        }
        /// <summary>
        /// Same as the other overload, but also starts vibration on the given controller.
        /// </summary>
        public bool ChangeIfIntersectRight(BBall ball, ref bool hit, PlayerIndex p2)
        {
            if (ball.CBox.Right >= bounds.X)
            {
                diff = ball.CBox.Center.Y - bounds.Center.Y;
                if (diff > halfHeight || diff < -halfHeight)
                {
                    return false;
                }
                diff = (diff / halfHeight) * MAX_ANGLE;

                ball.Direction = 180 - (int)diff;
                ball.UpdateRally();

                frame_no = 20;

                BSoundManager.sharedManager.playSound(BPSound.RightPaddle);
                GamePad.SetVibration(p2, 1f, 1f);
                vibOn = true;
                vibtime = 1f;
                hit = false;
            }
            return true;
        }
        public void LFan(BBall ball)
        {
            fan_flag = true;
            // Acts only while the ball's box is fully within the paddle's vertical span and its
            // centre is less than 300 pixels in front.
            if (ball.CBox.Y > bounds.Y)
            {
                if (ball.CBox.Bottom < bounds.Bottom)
                {
                    ball_dist = ball.CBox.Center.X - bounds.Center.X;
                    if (ball_dist < 300)
                    {
                        // Headings above 180 gain 3 degrees and others lose 3, so every heading
                        // turns step by step toward 0, straight right: 270 becomes 273 and 90
                        // becomes 87.
                        ball.Direction += (ball.Direction > 180) ? 3 : -3;
                    }
                }
            }
        }
        public void RFan(BBall ball)
        {
            fan_flag = true;
            if (ball.CBox.Y > bounds.Y)
            {
                if (ball.CBox.Bottom < bounds.Bottom)
                {
                    ball_dist = bounds.Center.X - ball.CBox.Center.X;
                    if (ball_dist < 300)
                    {
                        // Headings below 90 gain 3 degrees and others lose 3: 40 becomes 43 and
                        // 200 becomes 197.
                        ball.Direction += ball.Direction < 90 ? 3 : -3;
                    }
                }
            }
        }
        public void LMag(BBall ball)
        {
            mag_flag = true;
            // Points the magnet sprite along the line from the hitbox's corner to the ball box's
            // corner.
            magRot = 90.0f + MathHelper.ToDegrees((float)Math.Atan2(ball.CBox.Y - bounds.Y, ball.CBox.X - bounds.X));

            // The pull zone reaches 60 pixels beyond both paddle ends, and the ball's centre must
            // be 20 to 150 pixels in front.
            if (ball.CBox.Y > bounds.Y - 60)
            {
                if (ball.CBox.Bottom < bounds.Bottom + 60)
                {
                    ball_dist = ball.CBox.Center.X - bounds.Center.X;
                    if (ball_dist < 150.0f && ball_dist > 20.0f)
                    {
                        // Headings above 180 lose 5 degrees and others gain 5, so the ball swings
                        // toward 180, back at this paddle: 300 becomes 295 and 30 becomes 35.
                        ball.Direction += ball.Direction > 180 ? -5 : 5;
                    }
                }
            }
        }
        public void RMag(BBall ball)
        {
            mag_flag = true;
            magRot = 90.0f + MathHelper.ToDegrees((float)Math.Atan2(ball.CBox.Y - bounds.Y, ball.CBox.X - bounds.X));

            if (ball.CBox.Y > bounds.Y - 60)
            {
                if (ball.CBox.Bottom < bounds.Bottom + 60)
                {
                    ball_dist = bounds.Center.X - ball.CBox.Center.X;
                    if (ball_dist < 150.0f && ball_dist > 20.0f)
                    {
                        // Mirror of LMag: headings settle toward 0, pulling the ball toward the
                        // right paddle; 100 becomes 105 and 30 becomes 25.
                        ball.Direction += ball.Direction < 90 ? -5 : 5;
                    }
                }
            }
            
        }
        public void DisplayScore()
        {
            sprite.DrawString(font, score_str + Score.ToString(), score_pos, score_col);
        }
        public void DisplayMegaScore(bool flag)
        {
            // Draws the score three times larger, 30 pixels below the normal score; flag shifts it
            // 30 left, otherwise it moves 20 right.
            tmppos.X = score_pos.X;
            tmppos.Y = score_pos.Y + 30.0f;
            if (flag)
            {
                tmppos.X = tmppos.X - 30.0f;
            }
            else
            {
                tmppos.X = tmppos.X + 20.0f;
            }
            sprite.DrawString(font, Score.ToString(), tmppos, score_col, 0, Vector2.Zero, 3f, SpriteEffects.None, 0);
        }
    }
}
