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
                Driver.WriteSave(3);
                game.Frames(30);
                Assert.Equal(GameState.StartScreen, game.State);
                Assert.Equal(game.Texel("t_start", 9, 9), game.Pixel(9, 9));

                game.Start();

                Assert.Equal(3, game.Get<int>("levels_unlocked"));
                Assert.Equal(game.Texel("t_mm", 9, 9), game.Pixel(9, 9));
                Assert.True(Driver.Field<Cue>(BSoundManager.sharedManager, "cue_mm").IsPlaying);
            }
        }
    

        [Fact]
        public void AWonLevelIsSavedInTheContainerAndReadAtTheNextStart()
        {
            using (Driver game = Driver.InMatch())
            {
                BLevel.max_score = 1;
                Driver.Put(BLevel.ball, 1000, 100, 0);
                game.Until(() => game.State == GameState.Transition);

                Assert.Equal(2, game.Get<int>("levels_unlocked"));
                Assert.Equal(2, BitConverter.ToInt32(File.ReadAllBytes(Driver.SaveFile), 0));
            }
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
                game.Press(Keys.Enter);
                game.Press(Keys.Enter);
                // In the start pause the ball stands still; it is put in reach of the left paddle.
                Driver.Put(BLevel.ball, 360, 440, 30);
                Color magnet = game.Texel("t_magnet", 22, 22), fan = game.Texel("t_fan", 40, 40);

                game.Hold(Keys.A);
                Assert.Equal(35, BLevel.ball.Direction);        // LMag: 5 degrees
                Assert.Equal(magnet, game.Pixel(269, 450));     // at the paddle's magPos

                game.Release();
                game.Frames(5);
                Assert.Equal(35, BLevel.ball.Direction);
                Assert.NotEqual(magnet, game.Pixel(269, 450));

                game.Hold(Keys.D);
                Assert.Equal(32, BLevel.ball.Direction);        // LFan: 3 degrees back
                Assert.Equal(fan, game.Pixel(239, 420));        // at the paddle's fanPos
            }
        }
    }
}
