using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game window at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Beach_Paddle.Tests
{
    /// <summary>
    /// Runs the real GameLoop frame by frame: each frame calls the game's own Update and Draw with a
    /// game time 1/60 s later, and a key is held by putting it into the key list that MonoGame's
    /// Keyboard.GetState reads. Saves go to a folder of the tests' own.
    /// </summary>
    class Driver : GameLoop
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly string dataHome = Path.Combine(Path.GetTempPath(), "beach-paddle-tests-" + Environment.ProcessId);
        public static readonly string SaveFile = Path.Combine(dataHome, "Beach Paddle", "SavedData.sd");

        static readonly TimeSpan frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        TimeSpan total;
        readonly List<Keys> keys;

        static Driver()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public Driver(bool keepSave = false)
        {
            if (!keepSave && File.Exists(SaveFile))
                File.Delete(SaveFile);
            // The sound manager is made once per process; each game here gets its own.
            typeof(BSoundManager).GetField("singleton", Any).SetValue(null, null);
            RunOneFrame();
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", Any).GetValue(null);
        }

        /// <summary>A new game, started and on the main menu.</summary>
        public static Driver AtMenu(int? saved = null)
        {
            Driver game = new Driver();
            if (saved.HasValue)
                WriteSave(saved.Value);
            game.Start();
            return game;
        }

        /// <summary>Enter on the start screen, then on to the main menu.</summary>
        public void Start()
        {
            Press(Keys.Enter);
            Until(() => State == GameState.MainMenu);
        }

        /// <summary>A new game in a single-player match on level 1, past the start pause.</summary>
        public static Driver InMatch()
        {
            Driver game = AtMenu();
            game.Press(Keys.Enter);
            game.Press(Keys.Enter);
            game.Frames(130);
            return game;
        }

        /// <summary>From the main menu, picks an unlocked level on the level select and plays it.</summary>
        public void PlayLevel(int level)
        {
            Press(Keys.Enter);
            for (int n = 1; n < level; n++)
                Press(Keys.Down);
            Press(Keys.Enter);
            Assert.Equal(level, BLevel.number);
        }

        public static void WriteSave(int levels)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            File.WriteAllBytes(SaveFile, BitConverter.GetBytes(levels));
        }

        public GameState State { get { return Get<GameState>("state"); } }

        public void Frames(int count = 1)
        {
            for (int n = 0; n < count; n++)
            {
                total += frame;
                GameTime time = new GameTime(total, frame);
                Update(time);
                Draw(time);
            }
        }

        public void Until(Func<bool> done, int most = 300)
        {
            for (int n = 0; n < most && !done(); n++)
                Frames();
            Assert.True(done());
        }

        /// <summary>Holds the keys down for one frame.</summary>
        public void Hold(params Keys[] down)
        {
            keys.AddRange(down);
            Frames();
        }

        public void Release()
        {
            keys.Clear();
            Frames();
        }

        /// <summary>
        /// Once the start pause is over, sends the ball past the right paddle (a point for the left
        /// one) or past the left paddle, far from either, and plays the frames the point takes.
        /// </summary>
        public void PointFor(bool left)
        {
            BLevel level = State == GameState.MPlaying ? (BLevel)Get<BMulti>("multi") : Get<BSolo>("solo");
            Until(() => Field<double>(level, "start_timer") < 0);
            Put(BLevel.ball, left ? 1000 : 280, 100, left ? 0 : 180);
            Frames(3);
        }

        /// <summary>The game takes a key as clicked on the frame it goes up.</summary>
        public void Press(Keys key)
        {
            Hold(key);
            Release();
        }

        public T Get<T>(string field)
        {
            return Field<T>(this, field);
        }

        public static T Field<T>(object owner, string field)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Any);
                if (info != null)
                    return (T)info.GetValue(owner);
            }
        }

        /// <summary>Puts the ball at a point, heading one way.</summary>
        public static void Put(BBall ball, int x, int y, int direction)
        {
            typeof(BBall).GetField("pos", Any).SetValue(ball, new Vector2(x, y));
            typeof(BBall).GetField("bounds", Any).SetValue(ball, new Rectangle(x - 16, y - 16, 32, 32));
            ball.Direction = direction;
        }

        /// <summary>Sets the game's trial mode, as only a test may, through the stand-in's field.</summary>
        public static void SetTrialMode(bool trial)
        {
            typeof(Microsoft.Xna.Framework.GamerServices.Guide).GetField("isTrialMode", Any).SetValue(null, trial);
        }

        public Color Pixel(int x, int y)
        {
            Color[] pixel = new Color[1];
            GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        /// <summary>The colour of a texture of the game's at a point.</summary>
        public Color Texel(string texture, int x, int y)
        {
            Color[] pixel = new Color[1];
            Get<Texture2D>(texture).GetData(0, new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }
    }
}
