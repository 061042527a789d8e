/*
 * Runs the whole game as one state machine on the XNA Game class. Each frame, Update reads
 * keyboard and gamepad snapshots and dispatches on the current GameState to one xxUpdate handler.
 * It then stores those snapshots as the previous frame so the click helpers can detect a release.
 * Draw opens one sprite batch and dispatches on the same state to the matching xxDraw method. The
 * start screen picks the controlling pad, obtains a storage container and reads the unlocked-level
 * count, which gates level select and is rewritten after each finished solo level. prev_state
 * remembers solo or multiplayer mode for the shared level select, pause and transition screens.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;

namespace Beach_Paddle
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameLoop : Microsoft.Xna.Framework.Game
    {
        // App components.
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Shared by every draw method. InitClasses and LoadSprites also copy it into static fields
        /// of other classes, so it must exist before either of them runs.
        /// </summary>
        SpriteBatch spriteBatch;
        SpriteFont font;
        /// <summary>
        /// Used only by TDraw, for the trial purchase notice.
        /// </summary>
        SpriteFont big_font;

        //sprites
        Texture2D t_e1, t_e2, t_e3, t_e4, t_ball, t_mm, t_mmSansPurchase,  t_boxart, t_currentbg, t_paddle, t_fan, t_magnet;
        Texture2D t_pause, t_levelselect, t_score, t_win, t_loose, t_trans, t_inst, t_credits;
        double m_introStartTick = Double.MaxValue;
        Texture2D t_start, t_p2start;
        Texture2D t_winScreen, t_loseScreen;
        Texture2D t_player1WinScreen, t_player2WinScreen;
        /// <summary>
        /// Six background slots that all hold the same texture. LUpdate only ever picks index 0 as
        /// t_currentbg.
        /// </summary>
        Texture2D[] t_bg;
        Texture2D t_bg_Left, t_bg_Right;

        //animation objects
        BFrameAnimation e1, e2, e3, e4, pad, fan, magnet;
        /// <summary>
        /// Built in LoadSprites. Every return to the main menu calls its Init with the current
        /// GameTime.
        /// </summary>
        BMainMenu mm;
        /// <summary>
        /// multi and solo are created by LUpdate, and solo also by TUpdate, only when a level
        /// starts. The pause, transition and play draw paths use whichever one prev_state names, so
        /// those screens must not be reached before a session exists.
        /// </summary>
        BMulti multi;
        BSolo solo;

        // game state variables
        GameState state, prev_state;
        /// <summary>
        /// Which pause entry is selected. It is set to Resume whenever the pause menu opens and
        /// again after either entry is confirmed.
        /// </summary>
        PauseCode pause_highlight;

        // events
        KeyboardState p_kbst, c_kbst;
        /// <summary>
        /// p1 is the pad confirmed on the start screen and p2 the pad that joins on the
        /// second-controller screen. LoadContent gives them the defaults One and Two.
        /// </summary>
        PlayerIndex p1, p2;
        /// <summary>
        /// The c_ fields hold this frame's state and the p_ fields the previous frame's state. They
        /// are read through p1 and p2, so they follow whichever pads were assigned.
        /// </summary>
        GamePadState p_gmpd1, p_gmpd2, c_gmpd1, c_gmpd2;
        /// <summary>
        /// Fixed-index snapshots of all four pads, used on screens that must listen to every
        /// controller before p1 or p2 is settled.
        /// </summary>
        GamePadState p_gmpd_idx1, p_gmpd_idx2, p_gmpd_idx3, p_gmpd_idx4, c_gmpd_idx1, c_gmpd_idx2, c_gmpd_idx3, c_gmpd_idx4;

        //sound controls
        BSoundManager sound_master;

        //level data
        StreamReader file_read;
        string[] file_content;
        /// <summary>
        /// A 1-based level number. Level select keeps it within 1..24, a solo win raises it by one
        /// (up to 25), and trial mode sets it to -1 once a win would pass level 4.
        /// </summary>
        int selected_level;
        /// <summary>
        /// The highest playable level number, loaded from and saved to SavedData.sd. LDraw greys
        /// out names above it and LUpdate refuses to start them.
        /// </summary>
        int levels_unlocked;

        // level select menu items
        float l_frame;
        /// <summary>
        /// These are the same objects as BEnemy.e1 and e2 (assigned in LoadSprites), reused as the
        /// selection markers on the level select screen.
        /// </summary>
        BFrameAnimation level_l, level_r;
        /// <summary>
        /// Marker positions recomputed every LDraw call from selected_level.
        /// </summary>
        Vector2 l_a, l_b;

        // pause menu items
        float i, j;

        // score
        int current_score;

        // pause menu markers, a temporary position and the win or lose screen's message
        Vector2 pause_lpos, pause_rpos, tmp;
        /// <summary>
        /// The message built when a round ends. TDraw only checks it for the trial purchase phrase.
        /// </summary>
        string trans_text;

        // Storage Device Stuff
        
        IAsyncResult m_storageDeviceRequestResult;
        /// <summary>
        /// Becomes true once a pad or Enter confirms the start screen. All storage work in SSUpdate
        /// waits for it.
        /// </summary>
        private bool m_warningPassed = false;
        private double m_timeOfWarningPass = 0.0d;
        private bool m_startWanted = false;
        public bool m_loadingComplete = false;
        Thread m_gameLoaderThread;
        private IAsyncResult m_openContainerRequestResult;
        private bool m_containerOpenStarted = false;
        private StorageDevice m_storageDevice;
        /// <summary>
        /// Set when the selector throws, or yields no connected device, or when opening the
        /// container fails or yields null. Once set, no further selector is shown and the start
        /// screen goes on without saved data.
        /// </summary>
        private bool m_storageDeviceDiscarded = false;
        private StorageContainer m_storageContainer;
        //

        float press_start = -1;

        /// <summary>
        /// The GamerServicesComponent is what lets the Guide calls work: trial mode checks, overlay
        /// visibility and the storage selector used in SSUpdate.
        /// </summary>
        public GameLoop()
        {
            graphics = new GraphicsDeviceManager(this);
            Components.Add(new GamerServicesComponent(this));
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The window is a fixed 1280x720, and every hard-coded position in the draw methods
            // assumes that size. ApplyChanges runs before base.Initialize, which goes on to call
            // LoadContent.
            graphics.IsFullScreen = false;
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();
            base.Initialize();

        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            pause_lpos = new Vector2(495, 290);
            // The markers start beside the Resume entry. PUpdate moves them to (525,355) and
            // (700,355) for Exit and back to these values for Resume.
            pause_rpos = new Vector2(735, 290);
            // Created before InitClasses and LoadSprites, because both copy this reference into
            // static fields of other classes.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //initiate sound_master
            sound_master = BSoundManager.initSounds(this);

            // all our classes that need to have the spriteBatch reference
            InitClasses();

            //load all of the sprites
            LoadSprites();

            // load the SavedData file
            SetupScoreFile();

            // start the game menu
            state = GameState.StartScreen;
            // Defaults only. SSUpdate and P2Update replace them with the pads the players actually
            // use.
            p1 = PlayerIndex.One;
            p2 = PlayerIndex.Two;
 
            sound_master.playMMSound();
        }

        /// <summary>
        /// Resets the count to 1, then tries to read one Int32 from SavedData.sd in the storage
        /// container. Any failure (no container yet, missing file, a file too short for an Int32)
        /// is swallowed by the empty catch and leaves the count at 1. It runs once from
        /// LoadContent, before any container exists, and again from SSUpdate once storage is
        /// settled. In trial mode the result is capped at 4, so a saved 9 becomes 4.
        /// </summary>
        private void SetupScoreFile()
        {
            levels_unlocked = 1;
            file_content = new string[6];
            l_a = new Vector2();
            l_b = new Vector2();

            try
            {
                // The reader is closed in finally, so the file is released even when ReadInt32
                // throws on a short file.
                BinaryReader binReader = new BinaryReader(m_storageContainer.OpenFile("SavedData.sd", FileMode.Open));
                try
                {
                    levels_unlocked = binReader.ReadInt32();
                }
                finally
                {
                    binReader.Close();
                }
                
            }
            catch
            {
            }

            //in trial mode?
            if (Guide.IsTrialMode)
            {
                //set the bounds for the levels that can be played
                levels_unlocked = (levels_unlocked > 4)?4:levels_unlocked;
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // get states
            c_kbst = Keyboard.GetState();
            // These two reads go through p1 and p2, so after the start screens reassign pads the
            // same handler code follows the new controllers.
            c_gmpd1 = GamePad.GetState(p1);
            c_gmpd2 = GamePad.GetState(p2);
            c_gmpd_idx1 = GamePad.GetState(PlayerIndex.One);
            c_gmpd_idx2 = GamePad.GetState(PlayerIndex.Two);
            c_gmpd_idx3 = GamePad.GetState(PlayerIndex.Three);
            c_gmpd_idx4 = GamePad.GetState(PlayerIndex.Four);

            //test for events
            switch (state)
            {
                // Exactly one handler runs per frame. A handler that changes state takes effect at
                // the next frame's dispatch.
                case GameState.StartScreen:
                    SSUpdate(gameTime);
                    break;
                case GameState.Player2Controller:
                    P2Update(gameTime);
                    break;
                case GameState.MainMenu:
                    MMUpdate(gameTime);
                    break;
                case GameState.Paused:
                    PUpdate(gameTime);
                    break;
                case GameState.Playing:
                    SUpdate(gameTime);
                    break;
                case GameState.MPlaying:
                    MPUpdate(gameTime);
                    break;
                case GameState.LevelSelect:
                    LUpdate(gameTime);
                    break;
                case GameState.Transition:
                    TUpdate(gameTime);
                    break;
                case GameState.Instructions:
                    IUpdate(gameTime);
                    break;
                case GameState.Credits:
                    CUpdate(gameTime);
                    break;
            }

            //store states for events
            p_gmpd1 = c_gmpd1;
            // The copies happen only after the handler has run, so next frame's click helpers
            // compare against this frame. A release is therefore seen on exactly one frame.
            p_gmpd2 = c_gmpd2;
            p_gmpd_idx1 = c_gmpd_idx1;
            p_gmpd_idx2 = c_gmpd_idx2;
            p_gmpd_idx3 = c_gmpd_idx3;
            p_gmpd_idx4 = c_gmpd_idx4;
            p_kbst = c_kbst;

            // Lets registered components, including the GamerServicesComponent, run their own
            // update.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // draw to screen
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            // One Begin/End pair wraps every screen, so the draw handlers only queue sprites and
            // must not call Begin or End themselves. Immediate sort mode draws in call order,
            // which is what lets PDraw layer the pause art over the re-drawn play field.
            switch (state)
            {
                case GameState.StartScreen:
                    SSDraw();
                    break;
                case GameState.Player2Controller:
                    P2Draw();
                    break;
                case GameState.MainMenu:
                    MMDraw();
                    break;
                case GameState.Paused:
                    PDraw();
                    break;
                case GameState.Playing:
                    SDraw();
                    break;
                case GameState.MPlaying:
                    MPDraw();
                    break;
                case GameState.LevelSelect:
                    LDraw();
                    break;
                case GameState.Transition:
                    TDraw();
                    break;
                case GameState.Instructions:
                    IDraw();
                    break;
                case GameState.Credits:
                    CDraw();
                    break;
            }
            spriteBatch.End();         

            base.Draw(gameTime);
        }

        // Load in the sprites
        private void LoadSprites()
        {
            //load the sprites
            t_ball = this.Content.Load<Texture2D>("Sprites/Ball");
            // Everything here goes through the content pipeline, and Content.Load throws on a
            // missing asset, which aborts LoadContent.
            t_boxart = this.Content.Load<Texture2D>("Sprites/BoxArt");
            t_e1 = this.Content.Load<Texture2D>("Sprites/E1");
            t_e2 = this.Content.Load<Texture2D>("Sprites/E2");
            t_e3 = this.Content.Load<Texture2D>("Sprites/E3");
            t_e4 = this.Content.Load<Texture2D>("Sprites/E4");
            t_mm = this.Content.Load<Texture2D>("Sprites/MainMenu");
            t_mmSansPurchase = this.Content.Load<Texture2D>("Sprites/MainMenu_sansPurchase");
            t_start = this.Content.Load<Texture2D>("Sprites/Start");
            t_p2start = this.Content.Load<Texture2D>("Sprites/P2start");


            // Six slots are filled so that any index from 0 to 5 holds a texture.
            t_bg = new Texture2D[6];
            //all levels will have the same background
            t_bg[0] = this.Content.Load<Texture2D>("Sprites/B1");
            t_bg[1] = this.Content.Load<Texture2D>("Sprites/B1");
            t_bg[2] = this.Content.Load<Texture2D>("Sprites/B1");
            t_bg[3] = this.Content.Load<Texture2D>("Sprites/B1");
            t_bg[4] = this.Content.Load<Texture2D>("Sprites/B1");
            t_bg[5] = this.Content.Load<Texture2D>("Sprites/B1");

            t_bg_Left = this.Content.Load<Texture2D>("Sprites/B1_Left");
            t_bg_Right = this.Content.Load<Texture2D>("Sprites/B1_Right");

            t_paddle = this.Content.Load<Texture2D>("Sprites/Paddle");
            t_fan = this.Content.Load<Texture2D>("Sprites/Fan");
            t_magnet = this.Content.Load<Texture2D>("Sprites/Magnet");

            // font is used for level names and is also given to BPaddle below. big_font is used
            // only for the trial notice.
            font = this.Content.Load<SpriteFont>("HTRR");
            big_font = this.Content.Load<SpriteFont>("HTTRBig");
            t_pause = this.Content.Load<Texture2D>("Sprites/PauseScreen");
            t_levelselect = this.Content.Load<Texture2D>("Sprites/LevelSelect");
            t_score = this.Content.Load<Texture2D>("Sprites/ScoreBox");
            t_win = this.Content.Load<Texture2D>("Sprites/Win");
            t_winScreen = this.Content.Load<Texture2D>("Sprites/winScreen");
            t_loseScreen = this.Content.Load<Texture2D>("Sprites/loseScreen");
            t_player1WinScreen = this.Content.Load<Texture2D>("Sprites/player1WinScreen");
            t_player2WinScreen = this.Content.Load<Texture2D>("Sprites/player2WinScreen");
            t_loose = this.Content.Load<Texture2D>("Sprites/Lose");
            t_trans = this.Content.Load<Texture2D>("Sprites/Trans");
            t_inst = this.Content.Load<Texture2D>("Sprites/HowToPlay");
            t_credits = this.Content.Load<Texture2D>("Sprites/Credits");

            // load the particle assets
            BLevel.cheer = this.Content.Load<Texture2D>("Sprites/cheer");

            // load the referee
            BLevel.referee_l = this.Content.Load<Texture2D>("Sprites/referee_left");
            // Level and power-up textures go into static fields, so every instance of those
            // classes shares one loaded texture.
            BLevel.referee_r = this.Content.Load<Texture2D>("Sprites/referee_right");

            // Load the powerups
            BPBigPaddle.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/bigpad");
            BPInvPaddle.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/invpaddle");
            BPLittleEnemies.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/littleennemies");
            BPLittlePaddle.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/Littlepad");
            BPMadBall.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/Madball");
            BPShadowBall.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/shadowbonus");
            BPSlowBall.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/Slowball");
            BPSlowEnemies.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/slowennemies");
            BPSlowPad.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/slowpad");
            BPSpeedBall.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/Speedball");
            BPSpeedEnemies.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/fastennemies");
            BPSpeedPad.t_ref = Content.Load<Texture2D>("Sprites/PowerUp/speedpad");


            // configure the frame animations
            e1 = new BFrameAnimation(ref t_e1, 65);
            // Each animation wraps one loaded sheet, passed by reference. The numeric argument is
            // specific to each sheet and is interpreted by BFrameAnimation.
            e2 = new BFrameAnimation(ref t_e2, 65);
            e3 = new BFrameAnimation(ref t_e3, 65);
            e4 = new BFrameAnimation(ref t_e4, 65);
            pad = new BFrameAnimation(ref t_paddle, 148);
            fan = new BFrameAnimation(ref t_fan, 80);
            magnet = new BFrameAnimation(ref t_magnet, 44);
            BLevel.ball = new BBall(ref t_ball);
            // The menu receives both menu textures plus the e3 and e4 animations.
            mm = new BMainMenu(ref t_mm, t_mmSansPurchase, e3, e4);

            // Load  static variables.
            BLevel.spriteBatch = spriteBatch;
            // These static assignments happen inside LoadContent, so they are in place before any
            // Update can construct a BSolo or BMulti that draws through these classes.
            BMagnet.magnet = magnet;
            BLevel.score_box = t_score;
            BFan.fan = fan;
            BEnemy.e1 = e1;
            BEnemy.e2 = e2;
            BEnemy.e3 = e3;
            BEnemy.e4 = e4;
            BPaddle.pad = pad;
            BPaddle.fan = fan;
            BPaddle.magnet = magnet;
            BPaddle.font = font;
            // Aliases rather than copies, so the level select markers share animation objects with
            // the enemies.
            level_l = BEnemy.e1;
            level_r = BEnemy.e2;
        }

        // Initialize each individual class.
        private void InitClasses()
        {
            // Hands the shared batch to four classes through static fields. It runs before
            // LoadSprites constructs instances of those classes.
            BMainMenu.sprite = spriteBatch;
            BFrameAnimation.sprite = spriteBatch;
            BBall.sprite = spriteBatch;
            BPaddle.sprite = spriteBatch;
        }

        /// <summary>
        /// Checks to see if the key has been clicked, but not held.
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        private bool KeyClicked(Keys k)
        {
            // True on the frame a key goes from down to up, so the action fires on release and a
            // held key triggers it only once. For example, Enter held for ten frames fires once,
            // on the first frame after it is let go.
            return c_kbst.IsKeyUp(k) && p_kbst.IsKeyDown(k);
        }



        /// <summary>
        /// P_ is private, but regular GamePad stuff.
        /// MainPad is for the MainMenu
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        private bool MainPad_GamePadButtonClicked(Buttons g)
        {
            // The same release test, but on p1's pad only. Used by menus that a single player
            // drives.
            return c_gmpd1.IsButtonUp(g) && p_gmpd1.IsButtonDown(g);
        }

        private bool PlayingPad_GamePadButtonClicked(Buttons g)
        {
            // A release on either p1's or p2's pad counts, so both players can drive a shared
            // screen.
            return (c_gmpd1.IsButtonUp(g) && p_gmpd1.IsButtonDown(g)) || (c_gmpd2.IsButtonUp(g) && p_gmpd2.IsButtonDown(g));
        }

        private bool PlayingPad_GamePadButtonClicked(Buttons g, GameState gameState)
        {
            // Picks the rule by mode: in multiplayer either pad works, otherwise only p1's pad.
            // This is why LUpdate and PUpdate pass prev_state.
            if (gameState == GameState.MPlaying)
            {
                return PlayingPad_GamePadButtonClicked(g);
            }
            else
            {
                return MainPad_GamePadButtonClicked(g);
            }
        }

        private bool GamePadButtonClicked(Buttons g, PlayerIndex playerIndex) {
            // Tests one fixed pad index against the four index snapshots. Any value other than
            // One, Two or Three falls through to pad Four.
            if (playerIndex == PlayerIndex.One)
            {
                return c_gmpd_idx1.IsButtonUp(g) && p_gmpd_idx1.IsButtonDown(g);
            }
            else if (playerIndex == PlayerIndex.Two)
            {
                return c_gmpd_idx2.IsButtonUp(g) && p_gmpd_idx2.IsButtonDown(g);
            }
            else if (playerIndex == PlayerIndex.Three)
            {
                return c_gmpd_idx3.IsButtonUp(g) && p_gmpd_idx3.IsButtonDown(g);
            }
            return c_gmpd_idx4.IsButtonUp(g) && p_gmpd_idx4.IsButtonDown(g);
        }

        // main menu update
        private void MMUpdate(GameTime gameTime)
        {
            // Only the keyboard and p1's pad navigate the main menu, and each step needs a
            // release.
            if (KeyClicked(Keys.S) || KeyClicked(Keys.Down) || MainPad_GamePadButtonClicked(Buttons.DPadDown) || MainPad_GamePadButtonClicked(Buttons.LeftThumbstickDown))
            {
                mm.NavDown();
            }
            if (KeyClicked(Keys.W) || KeyClicked(Keys.Up) || MainPad_GamePadButtonClicked(Buttons.DPadUp) || MainPad_GamePadButtonClicked(Buttons.LeftThumbstickUp))
            {
                mm.NavUp();
            }
            if (KeyClicked(Keys.Enter) || MainPad_GamePadButtonClicked(Buttons.A))
            {
                // Every confirm resets the cursor to level 1 before branching, so level select
                // always opens on the first level.
                selected_level = 1;
                switch (mm.Highlighted)
                {
                    // Play and Multiplayer store the intended mode in prev_state, and level select
                    // reads it to decide whether to build a BSolo or a BMulti. Multiplayer first
                    // passes through the second-controller screen.
                    case MMItem.Play: prev_state = GameState.Playing; state = GameState.LevelSelect; break;
                    case MMItem.Multiplayer: prev_state = GameState.MPlaying; state = GameState.Player2Controller; break;
                    case MMItem.Instructions: state = GameState.Instructions; break;
                    case MMItem.Credits: state = GameState.Credits; break;
                    case MMItem.Buy: NoBuyRightsErrorMenuScreen.buyMenuEntrySelected(this, new PlayerIndexEventArgs(p1)); break;
                    case MMItem.Quit: Exit(); break;
                }
            }
            // The menu's own update runs every frame, whether or not an entry was chosen.
            mm.Update(gameTime);
        }

        // main menu draw
        private void MMDraw()
        {
            mm.Draw();
        }

        private bool GamePadSP(Buttons g)
        {
            // A release test on p1's pad, used for pausing single-player play.
            return c_gmpd1.IsButtonUp(g) && p_gmpd1.IsButtonDown(g);
        }

        // singleplayer update
        private void SUpdate(GameTime gt)
        {

            //pause?
            if (KeyClicked(Keys.Escape) || GamePadSP(Buttons.Start))
            {
                // Pausing always highlights Resume and keeps Playing in prev_state, so PUpdate and
                // PDraw know which session to resume and draw. The rest of this method still runs
                // on this frame, including solo.Update.
                pause_highlight = PauseCode.Resume;
                prev_state = state;
                state = GameState.Paused;
                // cancel the vibro-feedback incase it is still going ...
                GamePad.SetVibration(p1, 0f, 0f);
            }
            //update the level
            solo.OffFlags();
            // OffFlags is called before the held inputs are re-applied each frame, so LMag and
            // LFan are requested only on frames their buttons are down. Up wins over Down. The
            // thumbstick is read only when no key or D-pad direction is held, and then passes its
            // analog Y value (-1..1) instead of a full ±1.
            if (c_kbst.IsKeyDown(Keys.W) || c_kbst.IsKeyDown(Keys.Up) || c_gmpd1.IsButtonDown(Buttons.DPadUp))
            {
                solo.LMove(1f);
            }
            else if (c_kbst.IsKeyDown(Keys.S) || c_kbst.IsKeyDown(Keys.Down) || c_gmpd1.IsButtonDown(Buttons.DPadDown))
            {
                solo.LMove(-1f);
            }
            else if (c_gmpd1.IsButtonDown(Buttons.LeftThumbstickDown) || c_gmpd1.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                solo.LMove(c_gmpd1.ThumbSticks.Left.Y);
            }
            if (c_kbst.IsKeyDown(Keys.A) || c_gmpd1.IsButtonDown(Buttons.X))
            {
                solo.LMag();
            }
            if (c_kbst.IsKeyDown(Keys.D) || c_gmpd1.IsButtonDown(Buttons.B))
            {
                solo.LFan();
            }

            //win or lose
            if (solo.winState == ScoreState.Player || solo.winState == ScoreState.AI)
            {
                // winState is checked before solo.Update below, so it reflects the previous
                // frame's update. A win by either the player or the AI ends the round.
                prev_state = GameState.Playing;
                state = GameState.Transition;

                // play the main menu sound
                sound_master.playMMSound();

                //store the score
                current_score += solo.playerScore;

                //if human entity is 0 then you lose
                if (solo.winState == ScoreState.AI)
                {
                    // A loss leaves selected_level unchanged, so TUpdate returns to the main menu
                    // and UpdateScoreFile rewrites the same count.
                    trans_text = "Computer Wins. Try Harder Next Time.";
                    trans_text += "\n\n\n\n\n\n\n\n\n\n\n           Press A to Continue...";
                }
                else // win!
                {
                    // Moves to the next level number. For example, winning level 3 makes it 4; if
                    // only 3 levels were unlocked, the message names level 4 and UpdateScoreFile
                    // raises the saved count to 4.
                    selected_level ++;

                    if (!Guide.IsTrialMode)
                    { 
                        // Any more levels?
                        trans_text = "Congratulations!!!\n";
                        // The full game has 24 selectable levels, so a win on level 24 makes this
                        // 25 and shows the beat-the-game message. BLevel.name is only indexed
                        // below 25 on this path.
                        if (selected_level < 25)
                        {
                            if (selected_level > levels_unlocked)
                            {
                                trans_text = trans_text + "You have unlocked : " + BLevel.name[selected_level];
                            }
                            else
                            {
                                trans_text = trans_text + "You Won.";
                            }
                        }
                        else
                        {
                            trans_text = trans_text + "You have beat the game!!!";
                        }
                    }
                    else
                    {
                        //any more levels?
                        trans_text = "Congratulations!!!\n";
                        // In trial, winning level 4 makes this 5. That is replaced by -1, which
                        // makes TUpdate return to the menu and keeps UpdateScoreFile from raising
                        // the count.
                        if (selected_level <= 4)
                        {
                            if (selected_level > levels_unlocked)
                            {
                                trans_text += "You have unlocked : " + BLevel.name[selected_level];
                            }
                            else
                            {
                                trans_text += "You Won.";
                            }
                        }
                        else
                        {
                            selected_level = -1;
                            trans_text += "Please Purchase the Game to go further..";
                        }
                    }

                    trans_text += "\n\n\n\n\n\n\n\n\n\n           Press A to Continue...";
                }

                // The level is cleared and the save written with the already-advanced
                // selected_level. solo.Update still runs below on this frame.
                solo.ClearLevel();
                UpdateScoreFile();
            }
            solo.Update(gt);
        }

        // singleplayer draw
        private void SDraw()
        {
            // The background is drawn first so the level's sprites land on top of it.
            solo.DrawBackground(t_currentbg, t_bg_Left, t_bg_Right);
            solo.Draw();
        }

        // saves the data for each level
        void UpdateScoreFile()
        {
            // Raises the count but never lowers it, so a -1 from trial mode or a replay of an
            // unlocked level leaves it unchanged. The file is recreated holding one Int32, the
            // format SetupScoreFile reads. Without an open container the open throws and the empty
            // catch drops the save, while the in-memory count still rises for this session.
            if (selected_level > levels_unlocked)
            {
                 levels_unlocked = selected_level;
            }

            try
            {
                // FileMode.Create replaces any earlier file of the same name.
                BinaryWriter binWriter = new BinaryWriter(m_storageContainer.OpenFile("SavedData.sd", FileMode.Create));
                try
                {
                    binWriter.Write(levels_unlocked);
                    binWriter.Flush();
                }
                finally
                {
                    binWriter.Close();
                }
            }
            catch
            {
            }
        }

        // multiplayer playing update
        private void MPUpdate(GameTime gt)
        {
            // p1 control
            if (KeyClicked(Keys.Escape) || PlayingPad_GamePadButtonClicked(Buttons.Start))
            {
                // Either player's Start pauses, and vibration is stopped on both assigned pads.
                pause_highlight = PauseCode.Resume;
                prev_state = state;
                state = GameState.Paused;
                GamePad.SetVibration(p1, 0f, 0f);
                GamePad.SetVibration(p2, 0f, 0f);
            }
            multi.OffFlags();
            // The left paddle follows the keyboard and p1's pad. The player-two checks below test
            // the same keyboard keys, so keyboard input moves both paddles together.
            if (c_kbst.IsKeyDown(Keys.W) || c_kbst.IsKeyDown(Keys.Up) || c_gmpd1.IsButtonDown(Buttons.DPadUp))
            {
                multi.LMove(1f);
            }
            else if (c_kbst.IsKeyDown(Keys.S) || c_kbst.IsKeyDown(Keys.Down) || c_gmpd1.IsButtonDown(Buttons.DPadDown))
            {
                multi.LMove(-1f);
            }
            else if (c_gmpd1.IsButtonDown(Buttons.LeftThumbstickDown) || c_gmpd1.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                multi.LMove(c_gmpd1.ThumbSticks.Left.Y);
            }
            if (c_kbst.IsKeyDown(Keys.A) || c_gmpd1.IsButtonDown(Buttons.X))
            {
                multi.LMag();
            }
            if (c_kbst.IsKeyDown(Keys.D) || c_gmpd1.IsButtonDown(Buttons.B))
            {
                multi.LFan();
            }

            // p2 control
            if (c_kbst.IsKeyDown(Keys.W) || c_kbst.IsKeyDown(Keys.Up) || c_gmpd2.IsButtonDown(Buttons.DPadUp))
            {
                // The right paddle reads p2's pad with the same mapping: keys or D-pad first,
                // thumbstick Y otherwise.
                multi.RMove(1f);
            }
            else if (c_kbst.IsKeyDown(Keys.S) || c_kbst.IsKeyDown(Keys.Down) || c_gmpd2.IsButtonDown(Buttons.DPadDown))
            {
                multi.RMove(-1f);
            }
            else if (c_gmpd2.IsButtonDown(Buttons.LeftThumbstickDown) || c_gmpd2.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                multi.RMove(c_gmpd2.ThumbSticks.Left.Y);
            }
            if (c_kbst.IsKeyDown(Keys.A) || c_gmpd2.IsButtonDown(Buttons.X))
            {
                multi.RMag();
            }
            if (c_kbst.IsKeyDown(Keys.D) || c_gmpd2.IsButtonDown(Buttons.B))
            {
                multi.RFan();
            }

            // Check to see if either player won to change the GameState.
            if (multi.winState == ScoreState.Player || multi.winState == ScoreState.Player2)
            {
                // Either player winning ends the match. TUpdate then always returns multiplayer to
                // the main menu instead of starting another level.
                prev_state = GameState.MPlaying;
                multi.ClearLevel();
                state = GameState.Transition;

                // play the main menu music
                sound_master.playMMSound();

                // set the string.
                trans_text = (multi.winState == ScoreState.Player2) ? "Player 2 Wins!!!" : "Player 1 Wins!!!";
                trans_text += "\n\n\n\n\n\n\n\n\n\n           Press A to Continue...";
            }

            multi.Update(gt);
        }

        // multiplayer play draw
        private void MPDraw()
        {
            multi.DrawBackground(t_currentbg, t_bg_Left, t_bg_Right);
            multi.Draw();
        }

        // pause menu update
        private void PUpdate(GameTime gt)
        {
            //highlight resume
            if (KeyClicked(Keys.Up) || KeyClicked(Keys.W) ||
                PlayingPad_GamePadButtonClicked(Buttons.DPadUp, prev_state) ||
                PlayingPad_GamePadButtonClicked(Buttons.LeftThumbstickUp, prev_state))
            {
                // Up selects Resume and puts the markers back on the Resume row at y 290.
                pause_highlight = PauseCode.Resume;
                pause_lpos.X = 495; pause_rpos.X = 735; pause_rpos.Y = pause_lpos.Y = 290;
            }

            //highlight quit
            if (KeyClicked(Keys.Down) || KeyClicked(Keys.S) ||
                PlayingPad_GamePadButtonClicked(Buttons.DPadDown, prev_state) ||
                PlayingPad_GamePadButtonClicked(Buttons.LeftThumbstickDown, prev_state))
            {
                // Down selects Exit and moves the markers to the Exit row at y 355, with a
                // narrower gap to fit that entry.
                pause_highlight = PauseCode.Exit;
                pause_lpos.X = 525; pause_rpos.X = 700; pause_rpos.Y = pause_lpos.Y = 355;
            }

            // Confirm acts on the highlighted entry. Pad input follows prev_state, so in
            // multiplayer either pad can confirm.
            if (KeyClicked(Keys.Enter) || PlayingPad_GamePadButtonClicked(Buttons.A, prev_state))
            {
                // quit or resume
                if (pause_highlight == PauseCode.Resume)
                {
                    // Resume restores the saved mode and hands the current GameTime to that
                    // session's ResumeGame.
                    state = prev_state;
                    if (state == GameState.MPlaying)
                    {
                        multi.ResumeGame(gt);
                    }
                    else if (state == GameState.Playing)
                    {
                        solo.ResumeGame(gt);
                    }
                }
                else // exit to the main menu
                {
                    // Exit clears the session named by prev_state: Playing means solo, and
                    // anything else means multi.
                    if (prev_state == GameState.Playing)
                    {
                        solo.ClearLevel();
                    }
                    else
                    {
                        multi.ClearLevel();
                    }
                    state = GameState.MainMenu;
                    sound_master.playMMSound();
                    mm.Init(gt);
                }

                // The markers and highlight are reset so the next pause opens on Resume.
                pause_lpos.X = 495; pause_rpos.X = 735; pause_rpos.Y = pause_lpos.Y = 290;
                pause_highlight = PauseCode.Resume;

            }
        }

        // pause menu draw
        private void PDraw()
        {
            // overwrite the play stage
            if (prev_state == GameState.Playing)
            {
                // The play field is drawn again each frame without being updated, so it appears
                // frozen under the pause art.
                SDraw();
            }
            else
            {
                MPDraw();
            }

            // draw the pause menu oon top
            spriteBatch.Draw(this.t_pause, Vector2.Zero, Color.White);

            // draw the animation buttons
            e2.Draw(pause_lpos, (int)(i += 0.2f)); //e2
            // i and j are frame counters advanced by 0.2 per draw, so the frame number passed on
            // steps once every five draws. LDraw reuses i as its loop variable and leaves it at
            // 24.
            e3.DrawHInv(pause_rpos, (int)(j += 0.2f)); //e3
        }

        // level selection menu update
        private void LUpdate(GameTime gt)
        {
            // exit to main menu
            if (KeyClicked(Keys.Escape) || PlayingPad_GamePadButtonClicked(Buttons.B, prev_state) || PlayingPad_GamePadButtonClicked(Buttons.Back, prev_state))
            {
                // Backing out returns to the menu. prev_state still holds the mode, and the checks
                // below keep running on this frame.
                state = GameState.MainMenu;
                mm.Init(gt);
            }

            // move up the selection
            if (KeyClicked(Keys.Up) || KeyClicked(Keys.W) ||
                PlayingPad_GamePadButtonClicked(Buttons.DPadUp, prev_state) ||
                PlayingPad_GamePadButtonClicked(Buttons.LeftThumbstickUp, prev_state))
            {
                // Up and Down clamp the cursor to 1..24. The cursor may rest on locked levels,
                // which are shown grey.
                if (selected_level > 1)
                {
                    --selected_level;
                }
            }

            // move down a seelction
            else if (KeyClicked(Keys.Down) || KeyClicked(Keys.S) ||
                PlayingPad_GamePadButtonClicked(Buttons.DPadDown, prev_state) ||
                PlayingPad_GamePadButtonClicked(Buttons.LeftThumbstickDown, prev_state))
            {
                if (selected_level < 24)
                {
                    ++selected_level;
                }
            }

            // play the level
            else if (KeyClicked(Keys.Enter) || PlayingPad_GamePadButtonClicked(Buttons.A, prev_state))
            {
                // Only unlocked levels start. The new session gets the current GameTime and the
                // assigned pads. current_score is reset only for solo play.
                if (selected_level <= levels_unlocked)
                {
                    if (prev_state == GameState.Playing)
                    {
                        solo = new BSolo(selected_level, gt, p1);
                        state = GameState.Playing;
                        // Every level uses background slot 0.
                        t_currentbg = t_bg[0];
                        sound_master.playGameBGSound();
                        //set the score to zero
                        current_score = 0;
                    }
                    else if (prev_state == GameState.MPlaying)
                    {
                        multi = new BMulti(selected_level, gt, p1, p2);
                        state = GameState.MPlaying;
                        t_currentbg = t_bg[0];
                        sound_master.playGameBGSound();
                    }
                }
            }
        }

        // level selection draw
        private void LDraw()
        {
            // renew the background
            spriteBatch.Draw(t_levelselect, Vector2.Zero, Color.White);

            // draw the levels in columns
            for (i = 0; i < 24; ++i)
            {
                // Levels fill two columns of 12, with index i going to column i/12 and row i%12.
                // For example, i = 13 (level 14) gives X = 370 + 1*400 = 770 and Y = 180 + 1*35 =
                // 215.
                tmp.X = 370 + ((int)(i / 12)) * 400;
                tmp.Y = 180 + ((int)(i % 12)) * 35;
                // Unlocked levels draw white, the cursor's level yellow, and locked levels grey.
                if (i + 1 <= levels_unlocked)
                {
                    if (selected_level == i + 1)
                    {
                        this.spriteBatch.DrawString(this.font, BLevel.name[(int)i + 1], tmp, Color.Yellow);
                    }
                    else
                    {
                        this.spriteBatch.DrawString(this.font, BLevel.name[(int)i + 1], tmp, Color.White);
                    }
                }
                else
                {
                    this.spriteBatch.DrawString(this.font, BLevel.name[(int)i + 1], tmp, Color.Gray);
                }
            }

            // draw level indicators for the current selection
            l_a.X = 300 + (selected_level - 1) / 12 * 400;
            // The markers sit 70 pixels left of and 40 pixels above the name, with the right
            // marker 270 pixels further on. For example, selected_level 14 gives l_a = (300 +
            // 1*400, 140 + 1*35) = (700, 175) and l_b = (970, 175).
            l_a.Y = 140 + ((selected_level - 1) % 12) * 35;
            l_b.X = l_a.X + 270;
            l_b.Y = l_a.Y;
            // l_frame advances by 0.1 per draw, so the marker frame changes every ten draws. TDraw
            // advances the same counter.
            level_l.Draw(l_a, (int)(l_frame += 0.1f));
            level_r.DrawHInv(l_b, (int)(l_frame));
        }

        // level transition screen between levels
        private void TUpdate(GameTime gt)
        {
            // key pressed to continue
            if (c_kbst.GetPressedKeys().Length == 0 && p_kbst.GetPressedKeys().Length > 0
                || PlayingPad_GamePadButtonClicked(Buttons.A, prev_state))
            {
                // go back to the main menu
                if (prev_state == GameState.MPlaying)
                {
                    // Continue triggers on the frame every key has been released (keys held last
                    // frame, none now) or on A from the pads allowed for the mode. Multiplayer
                    // always goes back to the main menu.
                    state = GameState.MainMenu;
                    mm.Init(gt);
                }
                else if (prev_state == GameState.Playing)
                {
                    // The next level starts only after a solo win with a usable number. A -1
                    // (trial limit) or 25 (final level beaten) goes to the menu, as does a loss.
                    // For example, winning level 7 in the full game sets selected_level to 8 and
                    // starts that level here.
                    if (solo.winState == ScoreState.Player && selected_level != -1 && selected_level < 25)
                    {
                        // continue onto the next level
                        state = GameState.Playing;
                        solo = new BSolo(selected_level, gt, p1);
                        BSoundManager.sharedManager.playGameBGSound();
                    }
                    else //go to the display window of the game
                    {
                        state = GameState.MainMenu;
                        mm.Init(gt);
                    }
                }
            }
        }

        // level transition draw
        private void TDraw()
        {
            // renew the background
            spriteBatch.Draw(t_trans, Vector2.Zero, Color.White);

            // draw animation frames
            BEnemy.e1.Draw(new Vector2(280, 80), (int)(l_frame += 0.1f)); //e1
            // All four enemy animations share the single l_frame counter, advanced once per draw
            // on the first call.
            BEnemy.e2.DrawHInv(new Vector2(280, 560), (int)l_frame); //e2
            BEnemy.e3.Draw(new Vector2(960, 80), (int)l_frame); //e3
            BEnemy.e4.DrawHInv(new Vector2(960, 560), (int)l_frame); //e4

            // draw the player result
            if (prev_state == GameState.Playing)
            {
                // The result art is chosen from winState. In multiplayer, anything other than a
                // player-one win shows the player-two screen.
                if (solo.winState == ScoreState.Player)
                {
                    spriteBatch.Draw(this.t_winScreen, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(this.t_loseScreen, Vector2.Zero, Color.White);
                }
            }
            else
            {
                if (multi.winState == ScoreState.Player)
                {
                    spriteBatch.Draw(this.t_player1WinScreen, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(this.t_player2WinScreen, Vector2.Zero, Color.White);
                }
            }
            // The trial notice appears only when SUpdate built the purchase message, and the match
            // depends on that exact phrase, so both strings must change together.
            if (trans_text.Contains("Please Purchase the Game to go further.."))
            {
                spriteBatch.DrawString(big_font, "Please Purchase the Game to go further...", new Vector2(390, 100), Color.Gold);
            }
        }

        // inst screen update
        private void IUpdate(GameTime gt)
        {
            // key pressed to continue
            if (c_kbst.GetPressedKeys().Length == 0 && p_kbst.GetPressedKeys().Length > 0 || MainPad_GamePadButtonClicked(Buttons.A))
            {
                // go back to the main menu
                state = GameState.MainMenu;
                // Any full key release or A on p1's pad returns to the main menu.
                mm.Init(gt);
            }
        }

        // inst screen draw
        private void IDraw()
        {
            spriteBatch.Draw(t_inst, Vector2.Zero, Color.White);
        }

        // chedits update
        private void CUpdate(GameTime gt)
        {
            // key pressed to continue
            if (c_kbst.GetPressedKeys().Length == 0 && p_kbst.GetPressedKeys().Length > 0 || MainPad_GamePadButtonClicked(Buttons.A))
            {
                // go back to the main menu
                state = GameState.MainMenu;
                // Any full key release or A on p1's pad returns to the main menu.
                mm.Init(gt);
            }
        }

        // credits draw
        private void CDraw()
        {
            spriteBatch.Draw(t_credits, Vector2.Zero, Color.White);
        }

        /// <summary>
        /// Drives the start screen over many frames. It waits for a confirm, asks for a storage
        /// device, opens the container, reads the save once, then waits 0.2 seconds before showing
        /// the main menu. Each step is guarded by a pending result or a flag, so the method runs
        /// every frame without repeating finished steps.
        /// </summary>
        private void SSUpdate(GameTime gt)
        {
            if (!m_warningPassed)
            {
                // The first pad, checked in order One to Four, that releases Start or A becomes
                // p1. Enter on the keyboard picks pad One.
                if (GamePadButtonClicked(Buttons.Start, PlayerIndex.One) ||
                    GamePadButtonClicked(Buttons.A, PlayerIndex.One))
                {
                    p1 = PlayerIndex.One;
                    m_timeOfWarningPass = gt.TotalGameTime.TotalMilliseconds;
                    m_warningPassed = true;
                }
                else if (GamePadButtonClicked(Buttons.Start, PlayerIndex.Two) ||
                    GamePadButtonClicked(Buttons.A, PlayerIndex.Two))
                {
                    p1 = PlayerIndex.Two;
                    m_timeOfWarningPass = gt.TotalGameTime.TotalMilliseconds;
                    m_warningPassed = true;
                }
                else if (GamePadButtonClicked(Buttons.Start, PlayerIndex.Three) ||
                    GamePadButtonClicked(Buttons.A, PlayerIndex.Three))
                {
                    p1 = PlayerIndex.Three;
                    m_timeOfWarningPass = gt.TotalGameTime.TotalMilliseconds;
                    m_warningPassed = true;
                }
                else if (GamePadButtonClicked(Buttons.Start, PlayerIndex.Four) ||
                    GamePadButtonClicked(Buttons.A, PlayerIndex.Four))
                {
                    p1 = PlayerIndex.Four;
                    m_timeOfWarningPass = gt.TotalGameTime.TotalMilliseconds;
                    m_warningPassed = true;
                }
                else if (KeyClicked(Keys.Enter))
                {
                    m_timeOfWarningPass = gt.TotalGameTime.TotalMilliseconds;
                    m_warningPassed = true;
                    p1 = PlayerIndex.One;
                }
            }
            // Check to see if we can use storage

            if (m_warningPassed)
            {
                // Check for a new storage device
                if ((m_storageDeviceRequestResult == null) && (m_storageDevice == null) && (!m_storageDeviceDiscarded) && (!Guide.IsVisible))
                {
                    // The selector is requested only when nothing is pending, no device is held,
                    // storage has not been given up and the Guide overlay is closed. If the call
                    // throws, the frame ends here and it is retried next frame.
                    try
                    {
                        m_storageDeviceRequestResult = StorageDevice.BeginShowSelector(null, null);
                    }
                    catch
                    {
                        return;
                    }
                }
            }

            // See if we have a device request outstanding
            if (m_storageDeviceRequestResult != null)
            {
                // If the request has completed get the device
                if (m_storageDeviceRequestResult.IsCompleted && !m_containerOpenStarted)
                {
                    // EndShowSelector is called once, guarded by m_containerOpenStarted. A null or
                    // disconnected device means running without storage. The request is cleared
                    // either way so this block does not repeat.
                    try
                    {
                        m_storageDevice = StorageDevice.EndShowSelector(m_storageDeviceRequestResult);
                        if ((m_storageDevice != null) && (m_storageDevice.IsConnected))
                        {
                            m_openContainerRequestResult = m_storageDevice.BeginOpenContainer("Beach Paddle", null, null);
                            m_containerOpenStarted = true;
                        }
                        else
                        {
                            m_storageDeviceDiscarded = true;
                        }

                    }
                    catch
                    {
                        m_storageDeviceDiscarded = true;
                    }
                    m_storageDeviceRequestResult = null;
                }
            }


            // See if we have a container request outstanding
            if (m_openContainerRequestResult != null)
            {
                if (m_openContainerRequestResult.IsCompleted)
                {
                    try
                    {
                        // The container is kept only if the device is still connected and a
                        // container comes back. Any other outcome marks storage as discarded.
                        if ((m_storageDevice != null) && (m_storageDevice.IsConnected))
                        {
                            m_storageContainer = m_storageDevice.EndOpenContainer(m_openContainerRequestResult);

                            if (m_storageContainer == null)
                            {
                                m_storageDeviceDiscarded = true;
                            }
                        }
                        else
                        {
                            m_storageDeviceDiscarded = true;
                        }
                    }
                    catch
                    {
                        m_storageDeviceDiscarded = true;
                    }
                    m_openContainerRequestResult = null;
                }
            }


            // See if we can load the data files
            if (m_warningPassed)
            {
                if ((m_storageContainer != null) || (m_storageDeviceDiscarded) )
                {
					// A press_start of -1 means the save has not been read yet. Setting it to 0.2
					// both marks the read as done and starts a 0.2 second countdown.
					if (press_start == -1)
					{
						SetupScoreFile();
                    	press_start = 0.2f;
					}
                }
            }

            if (this.press_start > 0f) // start the wait
            {
                // Counts down by real frame time. At 60 frames per second that is about 0.0167 per
                // frame, so after 12 frames the value is near 0 and the next frame takes it
                // slightly below 0, around -0.017.
                press_start-=(float)gt.ElapsedGameTime.TotalSeconds;
            }
            else if (press_start < 0f && press_start > -1) // start the menu
            {
                // A value between -1 and 0 means the countdown has passed and the menu opens. The
                // -1 sentinel itself is excluded, so the menu never opens before the save has been
                // read.
                state = GameState.MainMenu;
                mm.Init(gt);
            }
        }

        private void SSDraw()
        {
            spriteBatch.Draw(this.t_start, Vector2.Zero, Color.White);
        }

        private void P2Update(GameTime gt)
        {
            // Reads all four pads directly and tests IsButtonDown, so a held Start counts at once
            // rather than on release. p1's own pad is skipped so the same controller cannot join
            // twice.
            GamePadState pad1 = GamePad.GetState(PlayerIndex.One);
            GamePadState pad2 = GamePad.GetState(PlayerIndex.Two);
            GamePadState pad3 = GamePad.GetState(PlayerIndex.Three);
            GamePadState pad4 = GamePad.GetState(PlayerIndex.Four);

            if (pad1.IsButtonDown(Buttons.Start) && p1 != PlayerIndex.One)
            {
                this.p2 = PlayerIndex.One;
                press_start = 0.2f;
                state = GameState.LevelSelect;
            }
            else if (pad2.IsButtonDown(Buttons.Start) && p1 != PlayerIndex.Two)
            {
                this.p2 = PlayerIndex.Two;
                press_start = 0.2f;
                state = GameState.LevelSelect;
            }
            else if (pad3.IsButtonDown(Buttons.Start) && p1 != PlayerIndex.Three)
            {
                this.p2 = PlayerIndex.Three;
                press_start = 0.2f;
                state = GameState.LevelSelect;
            }
            else if (pad4.IsButtonDown(Buttons.Start) && p1 != PlayerIndex.Four)
            {
                this.p2 = PlayerIndex.Four;
                press_start = 0.2f;
                state = GameState.LevelSelect;
            }
            else if (GamePadButtonClicked(Buttons.Back, PlayerIndex.One) || GamePadButtonClicked(Buttons.B, PlayerIndex.One) ||
                    GamePadButtonClicked(Buttons.Back, PlayerIndex.Two) || GamePadButtonClicked(Buttons.B, PlayerIndex.Two) ||
                    GamePadButtonClicked(Buttons.Back, PlayerIndex.Three) || GamePadButtonClicked(Buttons.B, PlayerIndex.Three) ||
                    GamePadButtonClicked(Buttons.Back, PlayerIndex.Four) || GamePadButtonClicked(Buttons.B, PlayerIndex.Four) ||
                    KeyClicked(Keys.Escape))
            {
                // Back or B on any pad, or Escape, cancels back to the main menu.
                press_start = 0.2f;
                state = GameState.MainMenu;
                mm.Init(gt);
            }
            else if (KeyClicked(Keys.Enter))
            {
                // Enter skips pad selection, so p2 keeps its earlier value: PlayerIndex.Two unless
                // a previous join changed it.
                press_start = 0.2f;
                state = GameState.LevelSelect;
            }
        }

        private void P2Draw()
        {
            spriteBatch.Draw(this.t_p2start, Vector2.Zero, Color.White);
        }
    }
}
