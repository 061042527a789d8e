using System;
using System.IO;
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
    }
}
