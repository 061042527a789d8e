/*
 * End-to-end tests that run the real game through Driver, one new game per test: keys are pressed
 * frame by frame, then the state, the game's fields, the save file, sound cues and back-buffer
 * pixels are checked. A screen is recognised by comparing a back-buffer pixel with the same point
 * of the texture that screen draws. BLevel.max_score, BLevel.number and the trial flag are static,
 * so they outlive a game. Each test that lowers max_score sets it again before every point meant
 * to end a match, and each test that leaves trial mode restores it in a finally.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Beach_Paddle.Tests
{
    public class JobTests
    {
        [Fact]
        public void EnterOnTheStartScreenReadsTheSaveAndShowsTheMenuWithItsMusic()
        {
            using (Driver game = new Driver())
            {
                // The save is written after the constructor has deleted any old one and run its
                // first frame, so reading 3 later shows the save is read when Enter leaves the
                // start screen.
                Driver.WriteSave(3);
                // With no key held for 30 frames the game must stay on the start screen.
                game.Frames(30);
                Assert.Equal(GameState.StartScreen, game.State);
                // Texel reads the texture from the game's own field, so the check follows whatever
                // image that field holds.
                Assert.Equal(game.Texel("t_start", 9, 9), game.Pixel(9, 9));

                game.Start();

                // 3 is under the trial cap of 4, so it comes through from the save unchanged.
                Assert.Equal(3, game.Get<int>("levels_unlocked"));
                Assert.Equal(game.Texel("t_mm", 9, 9), game.Pixel(9, 9));
                // Driver resets the sound manager singleton, so this is this game's own manager
                // and its menu cue.
                Assert.True(Driver.Field<Cue>(BSoundManager.sharedManager, "cue_mm").IsPlaying);
            }
        }

        [Fact]
        public void AWonLevelIsSavedInTheContainerAndReadAtTheNextStart()
        {
            using (Driver game = Driver.InMatch())
            {
                // With a maximum score of 1, the single point below ends the match.
                BLevel.max_score = 1;
                // Past the right paddle is the AI's side, so the player scores and wins level 1.
                game.PointFor(left: true);
                Assert.Equal(GameState.Transition, game.State);

                Assert.Equal(2, game.Get<int>("levels_unlocked"));
                // The save holds the count as a four-byte integer, the same layout WriteSave uses.
                Assert.Equal(2, BitConverter.ToInt32(File.ReadAllBytes(Driver.SaveFile), 0));
            }
            // keepSave stops the new game from deleting the file the first game wrote.
            using (Driver game = new Driver(keepSave: true))
            {
                game.Start();
                Assert.Equal(2, game.Get<int>("levels_unlocked"));
            }
        }

        [Fact]
        public void HoldingTheMagnetOrFanKeyTurnsTheBallAndShowsThePaddlesMagnetOrFan()
        {
            using (Driver game = Driver.AtMenu())
            {
                // Two Enters reach level 1 without the 130 frames InMatch waits, so the match is
                // still in its start pause.
                game.Press(Keys.Enter);
                game.Press(Keys.Enter);
                // In the start pause the ball stands still; it is put in reach of the left paddle.
                Driver.Put(BLevel.ball, 360, 440, 30);
                // The expected colours come from points inside each texture, to be matched where
                // the paddle draws that sprite.
                Color magnet = game.Texel("t_magnet", 22, 22), fan = game.Texel("t_fan", 40, 40);

                // Held for a single frame, so exactly one turn step applies: 30 becomes 35.
                game.Hold(Keys.A);
                Assert.Equal(35, BLevel.ball.Direction);        // LMag: 5 degrees
                Assert.Equal(magnet, game.Pixel(269, 450));     // at the paddle's magPos

                game.Release();
                // The ball keeps 35 after the key goes up, and the magnet is no longer drawn at
                // that point.
                game.Frames(5);
                Assert.Equal(35, BLevel.ball.Direction);
                Assert.NotEqual(magnet, game.Pixel(269, 450));

                // D turns the other way from 35, down to 32.
                game.Hold(Keys.D);
                Assert.Equal(32, BLevel.ball.Direction);        // LFan: 3 degrees back
                Assert.Equal(fan, game.Pixel(239, 420));        // at the paddle's fanPos
            }
        }

        [Fact]
        public void TheMenuHighlightAndItsMarkersStepThroughEveryRowWithBuyInTrial()
        {
            using (Driver game = Driver.AtMenu())
            {
                BMainMenu menu = game.Get<BMainMenu>("mm");
                // Quit appears twice because a Down on the last row must leave the highlight
                // there, with no wrap to the top.
                MMItem[] down = { MMItem.Multiplayer, MMItem.Instructions, MMItem.Credits, MMItem.Buy, MMItem.Quit, MMItem.Quit };
                foreach (MMItem row in down)
                {
                    game.Press(Keys.Down);
                    Assert.Equal(row, menu.Highlighted);
                    // Both markers sit 42 pixels further down for each row, from the first row's
                    // 325.
                    Assert.Equal(325 + 42 * (int)row, Driver.Field<Vector2>(menu, "lpos").Y);
                    Assert.Equal(325 + 42 * (int)row, Driver.Field<Vector2>(menu, "rpos").Y);
                }
                // W steps up like Up: from Quit back to Buy, which is still shown in trial mode.
                game.Press(Keys.W);
                Assert.Equal(MMItem.Buy, menu.Highlighted);
                // Moving the highlight must not leave the main menu screen.
                Assert.Equal(game.Texel("t_mm", 9, 9), game.Pixel(9, 9));
            }
        }

        [Fact]
        public void LevelSelectPlaysOnlyUnlockedLevelsAndEscReturns()
        {
            using (Driver game = Driver.AtMenu())
            {
                game.Press(Keys.Enter);
                Assert.Equal(GameState.LevelSelect, game.State);
                game.Press(Keys.Escape);
                Assert.Equal(GameState.MainMenu, game.State);

                game.Press(Keys.Enter);
                // The constructor deleted the save, so only level 1 is unlocked here.
                game.Press(Keys.Down);
                game.Press(Keys.Enter);
                Assert.Equal(GameState.LevelSelect, game.State);    // level 2 is locked
                game.Press(Keys.Up);
                game.Press(Keys.Enter);
                Assert.Equal(GameState.Playing, game.State);
                Assert.Equal(1, BLevel.number);
            }
        }

        [Fact]
        public void TheBallPastTheAIsPaddleScoresForThePlayerAndMaxScorePointsWin()
        {
            using (Driver game = Driver.InMatch())
            {
                BSolo solo = game.Get<BSolo>("solo");
                // One point short of the maximum; after each point the match must still be
                // running.
                for (int point = 1; point < BLevel.max_score; point++)
                {
                    game.PointFor(left: true);
                    Assert.Equal(point, solo.playerScore);
                    Assert.Equal(ScoreState.Player, solo.lastPt);
                    Assert.Equal(GameState.Playing, game.State);
                }
                // The scorer's side of the playfield is shown over the background.
                Assert.Equal(game.Texel("t_bg_Left", 9, 360), game.Pixel(9, 360));

                // This point reaches max_score and ends the match with the player as winner.
                game.PointFor(left: true);
                Assert.Equal(ScoreState.Player, solo.winState);
                Assert.Equal(GameState.Transition, game.State);
                Assert.Equal(game.Texel("t_winScreen", 640, 360), game.Pixel(640, 360));
            }
        }

        [Fact]
        public void AWinGoesOnToTheNextLevelAndALossBackToTheMenu()
        {
            using (Driver game = Driver.InMatch())
            {
                BLevel.max_score = 1;
                // This win ends level 1; Enter on the transition screen starts level 2.
                game.PointFor(left: true);
                game.Press(Keys.Enter);
                Assert.Equal(GameState.Playing, game.State);
                Assert.Equal(2, BLevel.number);

                // Set again after level 2 has started, before its only point.
                BLevel.max_score = 1;
                // Past the left paddle the AI scores, so the player loses the match.
                game.PointFor(left: false);
                Assert.Equal(GameState.Transition, game.State);
                Assert.Equal(game.Texel("t_loseScreen", 640, 360), game.Pixel(640, 360));
                game.Press(Keys.Enter);
                Assert.Equal(GameState.MainMenu, game.State);
            }
            // Out of trial the saved count is not capped at 4, so level 24 can be picked.
            Driver.SetTrialMode(false);
            try
            {
                using (Driver game = Driver.AtMenu(saved: 24))
                {
                    // PlayLevel presses Down 23 times from level 1 to reach it.
                    game.PlayLevel(24);

                    BLevel.max_score = 1;
                    game.PointFor(left: true);
                    Assert.Contains("You have beat the game!!!", game.Get<string>("trans_text"));
                    game.Press(Keys.Enter);
                    Assert.Equal(GameState.MainMenu, game.State);
                }
            }
            finally
            {
                Driver.SetTrialMode(true);
            }
        }

        [Fact]
        public void WinningLevelFourInTrialAsksForThePurchaseAndReturnsToTheMenu()
        {
            // 4 is the most trial mode allows, so level 4 is the last one playable.
            using (Driver game = Driver.AtMenu(saved: 4))
            {
                game.PlayLevel(4);

                BLevel.max_score = 1;
                game.PointFor(left: true);
                Assert.Equal(GameState.Transition, game.State);
                Assert.Contains("Please Purchase the Game to go further..", game.Get<string>("trans_text"));
                game.Press(Keys.Enter);
                Assert.Equal(GameState.MainMenu, game.State);
                // Winning the last trial level must not raise the unlocked count to 5.
                Assert.Equal(4, game.Get<int>("levels_unlocked"));
            }
        }

        [Fact]
        public void PauseHoldsTheMatchResumeGoesOnAndExitClearsItForTheMenu()
        {
            using (Driver game = Driver.InMatch())
            {
                BSolo solo = game.Get<BSolo>("solo");
                // Escape during play opens the pause menu.
                game.Press(Keys.Escape);
                Assert.Equal(GameState.Paused, game.State);
                Vector2 at = BLevel.ball.Position;
                game.Frames(30);
                // Thirty paused frames must leave the ball where it was.
                Assert.Equal(at, BLevel.ball.Position);

                // Enter on the pause menu's first item resumes the same match.
                game.Press(Keys.Enter);
                Assert.Equal(GameState.Playing, game.State);
                Assert.Same(solo, game.Get<BSolo>("solo"));
                game.Frames();
                // One running frame is enough to move the ball again.
                Assert.NotEqual(at, BLevel.ball.Position);

                // Down then Enter picks the pause menu's second item, which leaves the match.
                game.Press(Keys.Escape);
                game.Press(Keys.Down);
                game.Press(Keys.Enter);
                Assert.Equal(GameState.MainMenu, game.State);
                // Leaving the match clears the shared paddles.
                Assert.Null(BLevel.left);
            }
        }

        [Fact]
        public void TwoPlayersPlayAMatchAndTheLeftPlayersWinShowsThePlayerOneScreen()
        {
            using (Driver game = Driver.AtMenu())
            {
                game.Press(Keys.Down);
                // Multiplayer goes first to the screen that asks for the second player's
                // controller.
                game.Press(Keys.Enter);
                Assert.Equal(GameState.Player2Controller, game.State);
                Assert.Equal(game.Texel("t_p2start", 9, 9), game.Pixel(9, 9));
                game.Press(Keys.Escape);
                Assert.Equal(GameState.MainMenu, game.State);

                game.Press(Keys.Down);
                game.Press(Keys.Enter);
                // The second Enter, on the controller screen, goes on to level select.
                game.Press(Keys.Enter);
                Assert.Equal(GameState.LevelSelect, game.State);
                game.Press(Keys.Enter);
                Assert.Equal(GameState.MPlaying, game.State);

                BMulti multi = game.Get<BMulti>("multi");
                // The paddles are private fields of the match, read by reflection.
                BPaddle left = Driver.Field<BPaddle>(multi, "pad_left"), right = Driver.Field<BPaddle>(multi, "pad_right");
                float leftY = left.pos.Y, rightY = right.pos.Y;
                // The test expects one frame of W to raise both paddles.
                game.Hold(Keys.W);
                Assert.True(left.pos.Y < leftY && right.pos.Y < rightY);
                game.Release();

                BLevel.max_score = 1;
                // PointFor sees the MPlaying state and waits on the multiplayer match's start
                // pause.
                game.PointFor(left: true);
                Assert.Equal(GameState.Transition, game.State);
                Assert.Equal(game.Texel("t_player1WinScreen", 640, 360), game.Pixel(640, 360));
                game.Press(Keys.Enter);
                Assert.Equal(GameState.MainMenu, game.State);
            }
        }

        [Theory]
        [InlineData(2, "Instructions", "t_inst")]
        [InlineData(3, "Credits", "t_credits")]
        public void InstructionsAndCreditsOpenAndAnyKeyReturns(int row, string screen, string image)
        {
            using (Driver game = Driver.AtMenu())
            {
                // S steps down like Down; row 2 is Instructions and row 3 is Credits.
                for (int n = 0; n < row; n++)
                    game.Press(Keys.S);
                game.Press(Keys.Enter);
                // The state's enum name must equal the screen's name given in the data row.
                Assert.Equal(screen, game.State.ToString());
                Assert.Equal(game.Texel(image, 9, 9), game.Pixel(9, 9));
                // Any key returns, so Space is used rather than Escape or Enter.
                game.Press(Keys.Space);
                Assert.Equal(GameState.MainMenu, game.State);
            }
        }

        [Fact]
        public void BuyWithNobodySignedInShowsTheBuyPrivilegesMessage()
        {
            StringWriter shown = new StringWriter();
            TextWriter console = Console.Out;
            using (Driver game = Driver.AtMenu())
            {
                // Four Downs from Play reach Buy, which is shown in trial mode.
                for (int n = 0; n < 4; n++)
                    game.Press(Keys.Down);
                // Redirected only around the press; the finally puts the console back even if the
                // press throws.
                Console.SetOut(shown);
                try
                {
                    game.Press(Keys.Enter);
                }
                finally
                {
                    Console.SetOut(console);
                }
                // Since nobody is signed in, no purchase starts and the game stays on the menu.
                Assert.Equal(GameState.MainMenu, game.State);
            }
            Assert.Contains("Buy priviledges required", shown.ToString());
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            using (Driver game = Driver.AtMenu())
            {
                // Exiting is raised by the framework, so the test listens for it instead of
                // reading a field.
                bool exiting = false;
                game.Exiting += delegate { exiting = true; };
                // Five Downs from Play reach Quit.
                for (int n = 0; n < 5; n++)
                    game.Press(Keys.Down);
                game.Press(Keys.Enter);
                // The framework acts on the game's Exit at the end of its next frame.
                game.RunOneFrame();
                Assert.True(exiting);
            }
        }

        [Fact]
        public void EveryCuePlaysFromTheBanksAndEachMusicTrackStopsTheOther()
        {
            // No Start is needed: the constructor's first frame has already made the sound
            // manager.
            using (new Driver())
            {
                BSoundManager sound = BSoundManager.sharedManager;
                // Each effect is played once; the test fails if any of them throws.
                foreach (BPSound effect in Enum.GetValues(typeof(BPSound)))
                    sound.playSound(effect);

                sound.playMMSound();
                Cue menuMusic = Driver.Field<Cue>(sound, "cue_mm");
                Assert.True(menuMusic.IsPlaying);
                // Starting the game music must stop the menu music, and the reverse below.
                sound.playGameBGSound();
                Cue gameMusic = Driver.Field<Cue>(sound, "cue_gamebg");
                Assert.True(gameMusic.IsPlaying);
                Assert.False(menuMusic.IsPlaying);
                sound.playMMSound();
                Assert.False(gameMusic.IsPlaying);
            }
        }
    }
}
