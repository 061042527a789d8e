/*
 * Runs a two-player match on top of the shared static level state in BLevel. The constructor loads
 * the stage and registers both paddles in that static state. Each frame, the control methods turn
 * input into paddle moves, magnet pulls and fan pushes on the shared ball, and Update scores the
 * rally. Reset then starts a timed pause before the next serve, and both draw methods animate a
 * referee sprite and a background tint while that pause runs. ClearLevel empties the shared level
 * lists and drops the paddles, so Update and Draw cannot be called after it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Beach_Paddle
{
    /// <summary>
    /// A two-player level; the paddles it creates are stored both in its own fields and in BLevel's
    /// static left and right slots.
    /// </summary>
    class BMulti : BLevel
    {
        private BPaddle pad_left;		// Left Paddle, player 1
        private BPaddle pad_right;		// Right Paddle, player 2

        /// <summary>
        /// Stays InGame until a paddle's score reaches BLevel.max_score, then names the winner.
        /// </summary>
        public ScoreState winState;

        /// <summary>
        /// Names the player who scored the last point. It is InGame before any point has been
        /// scored, and both draw methods then skip the referee overlay.
        /// </summary>
        public ScoreState lastPt;

        /// <summary>
        /// The gamepads that receive hit rumble and get their vibration stopped, p1 for the left
        /// paddle and p2 for the right.
        /// </summary>
        private PlayerIndex p1;
        private PlayerIndex p2;


        #region Constructor
        ////////////////////////////// Constructor///////////////////////////////
        // Main Constructor for Gameplay
        /////////////////////////////////////////////////////////////////////////
        public BMulti(int stage_no, GameTime time, PlayerIndex p1Ind, PlayerIndex p2Ind)
            : base()
        {
            // The level must be loaded before Reset, because Reset resets BLevel.ball.
            BLevel.LoadLevel(stage_no, time);
            Reset();
            pad_left = new BPaddle(PaddlePos.Left); 
            pad_right = new BPaddle(PaddlePos.Right);
            winState = ScoreState.InGame;

            // The shared level code reaches the paddles through these static slots, which
            // ClearLevel clears again.
            BLevel.left = pad_left; BLevel.right = pad_right;

            Random randomGen = new Random();
            // Picks at random, with equal odds, which side counts as having hit the ball last
            // before the first serve.
            BLevel.leftHitLast = (randomGen.Next() % 2 == 0);
            p1 = p1Ind; p2 = p2Ind;
            // InGame here keeps the first pause free of the referee and the tint.
            lastPt = ScoreState.InGame;
        }
        ////////////////////////////// Constructor///////////////////////////////
        // Main Constructor for Gameplay
        /////////////////////////////////////////////////////////////////////////
        #endregion Constructor

        #region Controls
        public void OffFlags()
        { pad_right.fan_flag = pad_left.fan_flag = false; pad_left.mag_flag = pad_right.mag_flag = false; }

        /// <summary>
        /// Passes the shared ball to the left paddle's magnet action.
        /// </summary>
        public void LMag()
        { pad_left.LMag(BLevel.ball); }

        /// <summary>
        /// Left Paddle Will act with this controller
        /// </summary>
        /// <param name="friction"> // This Decide the Direction and Speed of Movement</param>
        public void LMove(float friction)
        {
            // Scaling by 1.1 and then clamping to [-1, 1] gives full speed before the stick is
            // fully pushed. For example, 0.5 becomes 0.55 and calls MoveUp(0.55), while -0.95
            // becomes -1.045, is clamped to -1, and calls MoveDown(1). An input of exactly 0 moves
            // nothing.
            friction *= 1.1f;
            if (friction < -1.0f) friction = -1.0f; if (friction > 1.0f) friction = 1.0f;
            // If negative, go down
            if (friction < 0.0f) { pad_left.MoveDown(-friction); }
            // Otherwise, go up
            else if (friction > 0.0f) { pad_left.MoveUp(friction); }
            else { }
        }

        /// <summary>
        /// Passes the shared ball to the left paddle's fan action.
        /// </summary>
        public void LFan()
        { pad_left.LFan(BLevel.ball); }
        ///////////////////////////// Controls for Left Paddle/////////////////////////////////////

        ///////////////////////////// Controls for Right Paddle/////////////////////////////////////
        
        public void RMag()
        { pad_right.RMag(BLevel.ball); }

        // See LMove() for the analog of this method
        public void RMove(float friction)
        {
            // Uses the same scaling and clamp as LMove, but drives the right paddle.
            friction *= 1.1f;
            if (friction < -1.0f) friction = -1.0f; if (friction > 1.0f) friction = 1.0f;
            if (friction < 0.0f) { pad_right.MoveDown(-friction); }
            else if (friction > 0.0f) { pad_right.MoveUp(friction); }
            else { }
        }
        public void RFan()
        { pad_right.RFan(BLevel.ball); }
        ///////////////////////////// Controls for Right Paddle/////////////////////////////////////
        #endregion Controls

        #region Update
        public void Update(GameTime time)
        {
            // st_flag tells the level whether play is live; it stays false while the pause timer
            // after a point has not yet run out.
            st_flag = true;
            start_timer -= time.ElapsedGameTime.TotalSeconds;
            if (start_timer >= 0) { st_flag = false;}

            // The level is updated every frame, even during the pause, and receives the flag so it
            // can tell the two cases apart.
            BLevel.UpdateLevel(time, BLevel.ball, st_flag);
            
            if (st_flag)
            {
                // A false result from the right paddle's check gives the left player a point.
                // Because of the else-if, at most one point can be scored per frame, and the left
                // paddle is checked only when the right check passed.
                if (!pad_right.ChangeIfIntersectRight(BLevel.ball, ref BLevel.leftHitLast, p2))
                {
                    // Reset restarts the pause timer, so play stops on the next frame until the
                    // referee animation has finished.
                    pad_left.Score += 1; Reset(); lastPt = ScoreState.Player;
                    BSoundManager.sharedManager.playSound(BPSound.Rire);
                    // Uses >=, so reaching max_score exactly ends the match.
                    if(pad_left.Score >= BLevel.max_score ) { winState = ScoreState.Player; }
                }
                else if (!pad_left.ChangeIfIntersectLeft(BLevel.ball, ref BLevel.leftHitLast, p1))
                {
                    pad_right.Score += 1; Reset(); lastPt = ScoreState.Player2;
                    BSoundManager.sharedManager.playSound(BPSound.Rire);
                    
                    if(pad_right.Score >= BLevel.max_score ) { winState = ScoreState.Player2; }
                }
                // Rumble timers count down only during live play. Once a timer drops below zero
                // while rumble is on, the pad is stopped and the timer is parked at -1.
                pad_left.vibtime -= (float)time.ElapsedGameTime.TotalSeconds;
                pad_right.vibtime -= (float)time.ElapsedGameTime.TotalSeconds;
                if ( pad_left.vibOn && pad_left.vibtime < 0.0f) {
                    pad_left.vibtime = -1.0f;
                    pad_left.vibOn = false;
                    GamePad.SetVibration(p1, 0.0f, 0.0f);
                }
                if ( pad_right.vibOn && pad_right.vibtime < 0.0f ) {
                    pad_right.vibtime = -1.0f;
                    pad_right.vibOn = false;
                    GamePad.SetVibration(p2, 0.0f, 0.0f);
                }
                // The ball moves only after the scoring checks, so a Reset in this frame is
                // followed by one update of the fresh ball.
                BLevel.ball.Update();
            }
        }
        #endregion Update

        #region Draw
        /// <summary>
        /// Draws the stage background, tinted and overlaid by the scorer's side image during the
        /// pause after a point.
        /// </summary>
        public void DrawBackground(Texture2D tex, Texture2D texLeft, Texture2D texRight)
        {
            Color col = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            Texture2D realTxt = null;
            if (start_timer > 0 && lastPt != ScoreState.InGame) // lastPt is set for first round by the BMulti contructor
            {
                if (lastPt == ScoreState.Player) realTxt = texLeft; else realTxt = texRight;
                if (start_timer > GIRL_STARTOF_STAYSTILL_TIME)         // 2 - 1.75 = first quarter sec of time at start
                {
                    // n is the fraction of the appear phase that has passed. The square root makes
                    // the change fast at first: n = 0.25 becomes 0.5.
                    float n = (float)(GIRL_STARTOF_APPEAR_TIME - start_timer) / GIRL_STARTOF_DISAPPEAR_TIME;
                    if (n != 0) n = (float)Math.Sqrt(n);		// This makes the curve ease-out instead of ease-in, I think.
                    // Only the green channel changes, so the background takes on a magenta tint
                    // that changes with n.
                    float dull = (1.0f - n) * 0.75f + GIRL_STARTOF_DISAPPEAR_TIME;
                    col = new Color(1.0f, dull, 1.0f, 1.0f);
                }
                else if (start_timer < GIRL_STARTOF_DISAPPEAR_TIME)     // The last quarter of a second before play resumes
                {
                    // In the last phase n falls toward 0 as the timer runs out, which moves the
                    // green channel along the same formula in the other direction.
                    float n = (float)start_timer / GIRL_STARTOF_DISAPPEAR_TIME;
                    float dull = (1.0f - n) * 0.75f + GIRL_STARTOF_DISAPPEAR_TIME;
                    col = new Color(1.0f, dull, 1.0f, 1.0f);
                }
                else
                    col = new Color(1.0f, GIRL_STARTOF_DISAPPEAR_TIME, 1.0f, 1.0f);
            }
            // The scorer's overlay is drawn untinted on top of the tinted background.
            BLevel.spriteBatch.Draw(tex, Vector2.Zero, col);
            if (realTxt != null)
                BLevel.spriteBatch.Draw(realTxt, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Draws the level, paddles, ball and score box, then the referee sprite while the pause
        /// timer is running.
        /// </summary>
        public void Draw()
        {
            BLevel.DrawLevel();
            pad_left.Draw();
            pad_right.Draw();
            BLevel.ball.Draw();
            BLevel.spriteBatch.Draw(BLevel.score_box, new Vector2(544f, 0f),
                Color.White);
            pad_left.DisplayScore(); pad_right.DisplayScore();

            if (start_timer > 0)
            {
                Texture2D realGirl = null;
                // For the InGame value no sprite is chosen, so nothing is drawn during the first
                // serve's pause.
                switch (lastPt)
                {
                    case ScoreState.Player:
                        realGirl = BLevel.referee_l;
                        girl_pos.X = BLevel.GIRL_END_POSITION.X + 50f;
                        break;
                    case ScoreState.Player2:
                        realGirl = BLevel.referee_r;
                        girl_pos.X = BLevel.GIRL_END_POSITION.X + 170f;
                        break;
                }
                // The resting height; the appear phase below overrides it.
                girl_pos.Y = BLevel.GIRL_END_POSITION.Y;
                if (realGirl != null)
                {
                    float alpha = 1.0f;
                    if (start_timer > GIRL_STARTOF_STAYSTILL_TIME)
                    {
                        // During the appear phase the sprite slides from the start height toward
                        // the end height with the same square-root easing used for the tint.
                        float len = BLevel.GIRL_END_POSITION.Y - BLevel.GIRL_START_POSITION.Y;
                        float n = (float)(GIRL_STARTOF_APPEAR_TIME - start_timer) / GIRL_STARTOF_DISAPPEAR_TIME;
                        if (n != 0) n = (float)Math.Sqrt(n);
                        girl_pos.Y = BLevel.GIRL_START_POSITION.Y + len * n;
                    }
                    else if (start_timer < GIRL_STARTOF_DISAPPEAR_TIME) { alpha = (float)start_timer / GIRL_STARTOF_DISAPPEAR_TIME; }
                    // The origin is the texture's horizontal center at the top, so girl_pos.X is
                    // the sprite's center line; it is drawn at 90% size with the faded alpha.
                    spriteBatch.Draw(realGirl, girl_pos, null, new Color(1.0f, 1.0f, 1.0f, alpha),
                                0.0f, new Vector2(realGirl.Width / 2, 0),
                                new Vector2(0.9f, 0.9f), SpriteEffects.None, 0.0f);
                }
            }
        }
        #endregion Draw

        #region Private Methods
        #region Reset
        // Start the pause after a point with a new ball.
        private void Reset()
        {
            // Restarting the timer at the appear time runs the whole referee sequence, with the
            // tint and slide first and the fade last.
            start_timer = GIRL_STARTOF_APPEAR_TIME;
            BLevel.ball.Reset();
            girl_pos = new Vector2(160.0f, 500.0f);
        }
        #endregion Reset

        public void ResumeGame(GameTime gt)
        {
            // Passes the current total game time, in milliseconds, to every magnet, enemy and fan
            // in the level.
            foreach (BMagnet m in BLevel.magnets) { m.StablizeFrame(gt.TotalGameTime.TotalMilliseconds); }
            foreach (BEnemy e in BLevel.enemies) { e.StablizeFrame(gt.TotalGameTime.TotalMilliseconds); }
            foreach (BFan f in BLevel.fans) { f.StablizeFrame(gt.TotalGameTime.TotalMilliseconds); }
        }


        #region Miscellaneous
        /// <summary>
        /// Tears down the match. The paddle fields become null, so Update and Draw would fail after
        /// this call.
        /// </summary>
        public void ClearLevel()
        {
            BLevel.enemies.Clear();
            BLevel.fans.Clear();
            BLevel.magnets.Clear();
            BLevel.powerups.Clear();
            BLevel.actPowerups.Clear();
            // The rumble is stopped on both pads unconditionally, because a pad's vibration may
            // still be running when the match ends.
            pad_left = pad_right = null;
            BLevel.left = null; BLevel.right = null;

            // In case vibration is still on, fix that as well.
            GamePad.SetVibration(p1, 0.0f, 0.0f); GamePad.SetVibration(p2, 0.0f, 0.0f);
        }
        #endregion Miscellaneous
        #endregion
    }
}
