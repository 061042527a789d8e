/*
 * Tests of the game's rules on single objects, without pressing keys: ball heading wrap, paddle
 * and enemy bounces, fan and magnet turns, the paid menu, level loading, power-ups, AI paddle
 * movement and the trial cap on saved levels. Objects are built directly, some with a null
 * texture, and are placed and read through Driver.Put and Driver.Field. Tests whose objects need a
 * running game are wrapped in a Driver, which builds one and its sound manager first. Statics set
 * here, such as BLevel.ball, BLevel.left and the trial flag, persist into later tests.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Beach_Paddle.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// BBall takes its texture by ref; these tests never draw, so a null one is passed.
        /// </summary>
        static BBall NewBall()
        {
            Texture2D none = null;
            return new BBall(ref none);
        }

        [Fact]
        public void BallDirectionWrapsInto0To359()
        {
            BBall ball = NewBall();
            ball.Direction = -5;
            Assert.Equal(355, ball.Direction);
            ball.Direction = 365;
            Assert.Equal(5, ball.Direction);
            // 360 must give 0, so the range stops at 359.
            ball.Direction = 360;
            Assert.Equal(0, ball.Direction);
        }

        [Fact]
        public void APaddleSendsTheBallBackAtAnAngleFromWhereItHitOrLetsItPast()
        {
            using (new Driver())
            {
                BBall ball = NewBall();
                BPaddle left = new BPaddle(PaddlePos.Left), right = new BPaddle(PaddlePos.Right);
                // Hits are measured from the middle of the paddle's collision box; quarter is half
                // of halfHeight, truncated.
                int middle = left.CBox.Center.Y, quarter = (int)(left.halfHeight / 2);
                bool leftHitLast = false;

                // At x 400 the ball is not yet at the paddle: the call still answers true and
                // leaves the heading and the last-hit flag alone; false means the ball has got
                // past.
                Driver.Put(ball, 400, middle, 180);     // not at the paddle yet
                Assert.True(left.ChangeIfIntersectLeft(ball, ref leftHitLast, PlayerIndex.One));
                Assert.Equal(180, ball.Direction);
                Assert.False(leftHitLast);

                Driver.Put(ball, 270, middle, 180);
                // A hit at the very middle sends the ball straight back at 0 and marks the left
                // paddle as the last to hit.
                Assert.True(left.ChangeIfIntersectLeft(ball, ref leftHitLast, PlayerIndex.One));
                Assert.Equal(0, ball.Direction);
                Assert.True(leftHitLast);
                Driver.Put(ball, 270, middle + quarter, 180);
                Assert.True(left.ChangeIfIntersectLeft(ball, ref leftHitLast, PlayerIndex.One));
                // The angle is the offset's share of halfHeight times 75, truncated; with a
                // halfHeight of 50, quarter is 25 and 25 / 50 * 75 = 37.5 gives 37.
                Assert.Equal((int)(quarter / left.halfHeight * 75), ball.Direction);
                // One pixel beyond half the paddle's height, the ball is missed and the call
                // answers false.
                Driver.Put(ball, 270, middle + (int)left.halfHeight + 1, 180);
                Assert.False(left.ChangeIfIntersectLeft(ball, ref leftHitLast, PlayerIndex.One));

                Driver.Put(ball, 1010, middle, 0);
                // The right paddle turns a middle hit straight back to 180 and clears the flag;
                // the player index can be left out.
                Assert.True(right.ChangeIfIntersectRight(ball, ref leftHitLast));
                Assert.Equal(180, ball.Direction);
                Assert.False(leftHitLast);
                Driver.Put(ball, 1010, middle - quarter, 0);
                Assert.True(right.ChangeIfIntersectRight(ball, ref leftHitLast, PlayerIndex.Two));
                // Above the middle on the right, the same angle is added to 180.
                Assert.Equal(180 + (int)(quarter / right.halfHeight * 75), ball.Direction);
                Driver.Put(ball, 1010, middle - (int)right.halfHeight - 1, 0);
                Assert.False(right.ChangeIfIntersectRight(ball, ref leftHitLast));
            }
        }

        [Fact]
        public void WhenPaidTheMenuSkipsBuyAndPullsTheHighlightOffIt()
        {
            Texture2D none = null;
            // The menu is built with a null texture and three nulls, as none is drawn.
            BMainMenu menu = new BMainMenu(ref none, null, null, null);
            // In trial mode four steps down from Play reach Buy.
            for (int n = 0; n < 4; n++)
                menu.NavDown();
            Assert.Equal(MMItem.Buy, menu.Highlighted);
            try
            {
                Driver.SetTrialMode(false);
                // One Update out of trial mode must move the highlight from Buy back to Play, with
                // its markers at the first row's 325.
                menu.Update(new GameTime());
                Assert.Equal(MMItem.Play, menu.Highlighted);
                Assert.Equal(325, Driver.Field<Vector2>(menu, "lpos").Y);

                // Buy is skipped, so four steps reach Quit: Multiplayer, Instructions, Credits,
                // Quit.
                for (int n = 0; n < 4; n++)
                    menu.NavDown();
                Assert.Equal(MMItem.Quit, menu.Highlighted);
                // The marker still uses Quit's own row index, so Buy's row is left as a gap.
                Assert.Equal(325 + 42 * (int)MMItem.Quit, Driver.Field<Vector2>(menu, "rpos").Y);
                // Up from Quit must skip Buy and land on Credits.
                menu.NavUp();
                Assert.Equal(MMItem.Credits, menu.Highlighted);
            }
            finally
            {
                Driver.SetTrialMode(true);
            }
        }

        [Fact]
        public void LoadingALevelOutOfRangeGivesLevelMinusOne()
        {
            // Level 24 loads; 25 and -1 both give level number -1.
            BLevel.LoadLevel(24, new GameTime());
            Assert.Equal(24, BLevel.number);
            BLevel.LoadLevel(25, new GameTime());
            Assert.Equal(-1, BLevel.number);
            BLevel.LoadLevel(-1, new GameTime());
            Assert.Equal(-1, BLevel.number);
        }

        [Fact]
        public void AFanOrMagnetFacingZeroTurnsABallInItsConeAcrossTheSeam()
        {
            // Given 180, each faces 0 degrees; the ball lies 100 pixels in front, a little above.
            BFan fan = new BFan(new Vector2(600, 300), 180, 0, 1, 400, new GameTime());
            BMagnet magnet = new BMagnet(new Vector2(600, 300), 180, 0, 1, 400, new GameTime());
            BBall ball = NewBall();
            Driver.Put(ball, 732, 322, 90);
            // The fan turns the heading from 90 to 89, and the magnet below turns it the other
            // way, to 91.
            fan.GushBall(ball);
            Assert.Equal(89, ball.Direction);
            Driver.Put(ball, 722, 312, 90);
            magnet.AttractBall(ball);
            Assert.Equal(91, ball.Direction);
        }

        [Fact]
        public void ABallBouncesOffTheSideOfAnEnemyThatItHits()
        {
            using (new Driver())
            {
                BBall ball = NewBall();
                BEnemy enemy = new BEnemy(EType.crab, new Vector2(600, 300), 0, 100, new GameTime());
                // The box is copied before the hit, so both placements use the enemy's starting
                // bounds.
                Rectangle box = enemy.bounds;
                // From above only the vertical part reverses: 60 becomes 360 - 60 = 300.
                Driver.Put(ball, box.Center.X, box.Y - 12, 60);     // from above
                Assert.True(enemy.IntersectThenChangeDir(ball));
                Assert.Equal(300, ball.Direction);

                // A new enemy is made so the second hit starts from the same state as the first.
                enemy = new BEnemy(EType.crab, new Vector2(600, 300), 0, 100, new GameTime());
                // From the left only the horizontal part reverses: 60 becomes 180 - 60 = 120.
                Driver.Put(ball, box.X - 12, box.Center.Y, 60);     // from the left
                Assert.True(enemy.IntersectThenChangeDir(ball));
                Assert.Equal(120, ball.Direction);
            }
        }

        static string Snapshot(BPaddle pad)
        {
            // The fields are joined into one string so a whole state can be compared with
            // Assert.Equal; float values must match exactly.
            return string.Join(" ", pad.scale, pad.bounds, pad.halfHeight, pad.speed, pad.isInverse);
        }

        static string Snapshot(BEnemy enemy)
        {
            return string.Join(" ", enemy.bounds, enemy.addBounds, enemy.scale, enemy.pix_add);
        }

        static string Snapshot()
        {
            // Both paddles, the ball's speed and flags, and the first enemy: the values a power-up
            // may change.
            return string.Join(" | ", Snapshot(BLevel.left), Snapshot(BLevel.right),
                BLevel.ball.Speed, BLevel.ball.isShadow, BLevel.ball.isMad, Snapshot(BLevel.enemies.First.Value));
        }

        [Fact]
        public void EveryPowerUpUndoesOnDeactivationWhatItDidOnActivation()
        {
            // The statics are set fresh so the power-ups work on known objects; the enemy list
            // holds only this enemy.
            BLevel.left = new BPaddle(PaddlePos.Left);
            BLevel.right = new BPaddle(PaddlePos.Right);
            BLevel.ball = NewBall();
            BLevel.enemies.Clear();
            BEnemy enemy = new BEnemy(EType.crab, new Vector2(600, 300), 0, 100, new GameTime());
            BLevel.enemies.AddFirst(enemy);

            // Every kind is tried once for each side.
            foreach (EPowerUp kind in Enum.GetValues(typeof(EPowerUp)))
            {
                foreach (bool forLeft in new[] { true, false })
                {
                    string before = Snapshot();
                    BPowerUp power = BPowerUp.getObject(kind, enemy);
                    power.ActivatePowerUp(forLeft);
                    string active = Snapshot();
                    // Activation must change at least one value in the snapshot.
                    Assert.NotEqual(before, active);
                    power.DeActivatePowerUp();
                    // Deactivation must put every value back exactly as it was before activation.
                    Assert.Equal(before, Snapshot());
                }
            }
        }

        [Fact]
        public void TheAIMovesOnlyWhenTheBallIsMoreThanHalfItsPaddleFromItsMiddle()
        {
            // The match reads BLevel.ball, so a ball must be set before it is built.
            BLevel.ball = NewBall();
            BSolo solo = new BSolo(1, new GameTime(), PlayerIndex.One);
            BPaddle ai = Driver.Field<BPaddle>(solo, "pad_right");
            TimeSpan pause = TimeSpan.FromSeconds(2.1);
            solo.Update(new GameTime(pause, pause));    // over the start pause
            // half is half the collision box height, in whole pixels.
            int middle = ai.CBox.Center.Y, half = ai.CBox.Height / 2;

            int[] offsets = { half, half + 1, -(half + 1) };
            // At an offset of exactly half the AI stays; one pixel more and it moves 6.75 pixels
            // toward the ball per 1/60 s frame, 405 pixels a second.
            float[] moves = { 0, 6.75f, -6.75f };
            for (int n = 0; n < offsets.Length; n++)
            {
                float y = ai.pos.Y;
                Driver.Put(BLevel.ball, 640, middle + offsets[n], 0);
                // Total time stays at 2.1 s; only the 1/60 s elapsed time drives the move.
                solo.Update(new GameTime(pause, TimeSpan.FromSeconds(1 / 60.0)));
                Assert.Equal(moves[n], ai.pos.Y - y);
                // The AI may have moved, so the middle is read again before the next offset.
                middle = ai.CBox.Center.Y;
            }
        }

        [Fact]
        public void LevelsReadFromTheSaveAreCappedAtFourInTrialOnly()
        {
            using (Driver game = Driver.AtMenu(saved: 10))
            {
                // The save holds 10, but trial mode caps it at 4.
                Assert.Equal(4, game.Get<int>("levels_unlocked"));
                try
                {
                    Driver.SetTrialMode(false);
                    // The private setup method is run again by reflection, now out of trial mode,
                    // so the save is read again.
                    typeof(GameLoop).GetMethod("SetupScoreFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(game, null);
                    // Out of trial mode the full 10 comes through.
                    Assert.Equal(10, game.Get<int>("levels_unlocked"));
                }
                finally
                {
                    Driver.SetTrialMode(true);
                }
            }
        }
    }
}
