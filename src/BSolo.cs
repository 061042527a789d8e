/*
 * Runs a single-player match on a loaded level. The player drives the left paddle through LMove,
 * LMag and LFan, and a simple tracking AI drives the right one. After each point, Reset starts a
 * two-second pause in which the level keeps updating but the paddles and ball stand still. During
 * that pause, DrawBackground tints the scene and Draw shows a referee image for whoever scored.
 * Update records the scorer in lastPt and sets winState once a score reaches max_score; ResumeGame
 * re-syncs animation clocks after a pause, and ClearLevel tears the level down.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Beach_Paddle
{
    /// <summary>
    /// Player and AI name who took the last point or won the match; InGame means neither has.
    /// </summary>
    public enum ScoreState { Player, AI, InGame, Player2 };

    class BSolo : BLevel
    {
        BPaddle pad_left, pad_right;
        int difficulty, diff, rand_time, use_time;
        bool AImag, AIfan;
        PlayerIndex p1;

        public ScoreState winState;
        public int playerScore
        {
            get
            {
                return pad_left.Score;
            }
        }
        public ScoreState lastPt;

        public BSolo(int stage_no, GameTime time, PlayerIndex p1Ind)
        {
            // The level is loaded before Reset runs, because Reset uses the ball.
            BLevel.LoadLevel(stage_no, time);

            // Integer division raises the AI level by one every six stages: stages 0 to 5 give 9,
            // and stages 6 to 11 give 10.
            difficulty = 9 + stage_no / 6;
            Reset();

            pad_left = new BPaddle(PaddlePos.Left);
            pad_right = new BPaddle(PaddlePos.Right);

            pad_right.SetAI(difficulty);

            winState = ScoreState.InGame;

            left = pad_left;
            right = pad_right;
            leftHitLast = true;

            p1 = p1Ind;
            lastPt = ScoreState.InGame;
        }

        public void OffFlags() { pad_right.fan_flag = pad_left.fan_flag = false; pad_left.mag_flag = pad_right.mag_flag = false; }
        public void LMag() { pad_left.LMag(ball); }
        public void LMove(float friction)
        {
            // Scaling before clamping lets input short of the full range still reach full speed:
            // 0.95 becomes 1.045, which is then clamped to 1.0.
            friction *= 1.1f;   // For accessability

            if (friction < -1.0f)
                friction = -1.0f;
            if (friction > 1.0f)
                friction = 1.0f;

            // Negative input moves the paddle down by its magnitude, positive input moves it up,
            // and zero leaves it still.
            if (friction < 0)
            {
                pad_left.MoveDown(-friction);
            }
            else if (friction > 0)
            {
                pad_left.MoveUp(friction);
            }
        }
        public void LFan() { pad_left.LFan(ball); }
        public void Update(GameTime time)
        {   
            // st_flag becomes false while start_timer has not run out. UpdateLevel still runs in
            // that case, but the early return below freezes the paddles and the ball.
            st_flag = true;

            start_timer -= time.ElapsedGameTime.TotalSeconds;
            if (start_timer >= 0)
            {   
                st_flag = false;
            }

            UpdateLevel(time, ball, st_flag);

            if (!st_flag)
                return;

            // Doubling the offset creates a dead zone: the AI moves only when the ball's center is
            // more than half a paddle height from the paddle's center.
            diff = (ball.CBox.Center.Y - pad_right.CBox.Center.Y) * 2;
            if (diff > pad_right.CBox.Height)
                pad_right.MoveDown(0.5f);
            else if (diff < -pad_right.CBox.Height)
                pad_right.MoveUp(0.5f);

            // A false result from the right paddle means the ball got past it, so the player
            // scores. The left paddle is checked only when the right paddle did not end the rally.
            if (!pad_right.ChangeIfIntersectRight(ball, ref leftHitLast))
            {
                pad_left.Score += 1;
                Reset();
                lastPt = ScoreState.Player;

                BSoundManager.sharedManager.playSound(BPSound.Rire);

                if (pad_left.Score >= max_score)
                    winState = ScoreState.Player;
            }
            else if (!pad_left.ChangeIfIntersectLeft(ball, ref leftHitLast, p1))
            {
                pad_right.Score += 1;
                Reset();
                lastPt = ScoreState.AI;

                BSoundManager.sharedManager.playSound(BPSound.Rire);

                if (pad_right.Score >= max_score)
                    winState = ScoreState.AI;
            }

            // Counts down the paddle's vibration time. Once it runs out, the motors are stopped
            // and -1 marks the vibration as idle.
            pad_left.vibtime -= (float)time.ElapsedGameTime.TotalSeconds;
            if (pad_left.vibOn && pad_left.vibtime < 0)
            {
                pad_left.vibtime = -1.0f;
                pad_left.vibOn = false;
                GamePad.SetVibration(p1, 0.0f, 0.0f);
            }

            ball.Update();
        }

        public void DrawBackground(Texture2D tex, Texture2D texLeft, Texture2D texRight)
        {
            Color col = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            Texture2D texShow = null;

            // The background is tinted, and the scorer's overlay chosen, only in the two seconds
            // after a point. Player picks texLeft, and any other scorer picks texRight.
            if (start_timer > 0 && lastPt != ScoreState.InGame)
            {
                switch (lastPt)
                {
                    case ScoreState.Player:
                        texShow = texLeft;
                        break;
                    default:
                        texShow = texRight;
                        break;
                }

                if (start_timer > GIRL_STARTOF_STAYSTILL_TIME)
                {
                    // In the first phase, the green channel drops from 1.0 toward 0.45 on a
                    // square-root curve as val rises from 0 to 1. For example, a val of 0.25 gives
                    // sqrt 0.5 and a green of 0.725, while red and blue stay full.
                    float val = (float)(GIRL_STARTOF_APPEAR_TIME - start_timer) / GIRL_STARTOF_DISAPPEAR_TIME;
                    if (val != 0.0f)
                    {
                        val = (float)Math.Sqrt(val);
                    }

                    float newG = (1 - val) * 0.55f + 0.45f;
                    col = new Color(1.0f, newG, 1.0f, 1.0f);
                }
                else if (start_timer < GIRL_STARTOF_DISAPPEAR_TIME)
                {
                    // In the last phase, val falls as start_timer runs down, so green rises back
                    // toward 1.0.
                    float val = (float)start_timer / GIRL_STARTOF_DISAPPEAR_TIME;
                    float newG = (1 - val) * 0.55f + 0.45f;
                    col = new Color(1.0f, newG, 1.0f, 1.0f);
                }
                else
                {
                    // Between the two phases, the tint holds at a green of 0.45.
                    col = new Color(1.0f, 0.45f, 1.0f, 1.0f);
                }
            }

            spriteBatch.Draw(tex, Vector2.Zero, col);

            if (texShow != null)
            {
                spriteBatch.Draw(texShow, Vector2.Zero, Color.White);
            }
        }
        public void Draw()
        {
            DrawLevel();
            pad_left.Draw();
            pad_right.Draw();
            ball.Draw();

            // The score box is drawn after the playfield so that it sits on top.
            spriteBatch.Draw(BLevel.score_box, new Vector2(544, 0), Color.White);
            pad_left.DisplayScore();
            pad_right.DisplayScore();

            if (start_timer > 0)
            {
                Texture2D gir = null;

                // Only Player and AI have a referee image, and each gets its own X offset from
                // GIRL_END_POSITION.
                switch (lastPt)
                {
                    case ScoreState.Player:
                        gir = BLevel.referee_l;
                        girl_pos.X = BLevel.GIRL_END_POSITION.X + 50f;
                        break;
                    case ScoreState.AI:
                        gir = BLevel.referee_r;
                        girl_pos.X = BLevel.GIRL_END_POSITION.X + 170f;
                        break;
                    default:
                        break;
                }
                
                girl_pos.Y = BLevel.GIRL_END_POSITION.Y;

                if (gir != null)
                {
                    float alpha = 1.0f;
                    if (start_timer > GIRL_STARTOF_STAYSTILL_TIME)
                    {
                        // In the first phase, the referee moves from GIRL_START_POSITION.Y toward
                        // GIRL_END_POSITION.Y with the same square-root easing as the tint.
                        float len = (BLevel.GIRL_END_POSITION.Y - BLevel.GIRL_START_POSITION.Y);
                        float val = (float)(GIRL_STARTOF_APPEAR_TIME - start_timer) / GIRL_STARTOF_DISAPPEAR_TIME;
                        if (val != 0.0f)
                        {
                            val = (float)Math.Sqrt(val);
                        }

                        girl_pos.Y = BLevel.GIRL_START_POSITION.Y + (len * val);
                    }
                    else if (start_timer < GIRL_STARTOF_DISAPPEAR_TIME)
                    {
                        float val = (float)start_timer / GIRL_STARTOF_DISAPPEAR_TIME;
                        // In the last phase, opacity follows the same shrinking ratio, so the
                        // referee fades out.
                        alpha = val;
                    }

                    // The origin is the texture's top center, so girl_pos.X is the referee's
                    // horizontal middle; the image is drawn at 90 percent scale.
                    spriteBatch.Draw(gir, girl_pos, null, new Color(1, 1, 1, alpha), 0.0f, new Vector2(gir.Width / 2, 0.0f), new Vector2(0.9f, 0.9f), SpriteEffects.None, 0.0f);
                }
            }
        }
        /// <summary>
        /// Starts the two-second pause that Update, Draw and DrawBackground use to time their
        /// phases.
        /// </summary>
        void Reset() { start_timer = GIRL_STARTOF_APPEAR_TIME; ball.Reset(); girl_pos = new Vector2(160, 500); }

        public void ResumeGame(GameTime gt)
        {
            // Resets each object's animation clock to the current time, so time spent paused is
            // not replayed as a run of steps.
            foreach (BMagnet mag in magnets)
                mag.StablizeFrame(gt.TotalGameTime.TotalMilliseconds);
            foreach (BEnemy e in enemies)
                e.StablizeFrame(gt.TotalGameTime.TotalMilliseconds);
            foreach (BFan fan in BLevel.fans)
                fan.StablizeFrame(gt.TotalGameTime.TotalMilliseconds);
        }

        public void ClearLevel()
        {
            enemies.Clear();
            magnets.Clear();
            fans.Clear();
            powerups.Clear();
            actPowerups.Clear();

            // The paddles are set to null, so Update and Draw must not be called on this instance
            // again. The vibration is stopped so the controller is not left shaking.
            left = right = null;
            pad_left = pad_right = null;

            GamePad.SetVibration(p1, 0.0f, 0.0f);
        }
    }
}
