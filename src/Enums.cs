/*
 * Declares the enumerations shared across the game: paddle side, enemy kinds, power-up kinds,
 * top-level screen states and pause menu choices.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace Beach_Paddle
{
    /// <summary>
    /// Chooses which side a BPaddle is built for; BSolo uses it for both of its paddles.
    /// </summary>
    public enum PaddlePos { Left, Right };
    public enum EType { cat, crab, starfish, squirrel };
    public enum EPowerUp { BigPaddle, LittlePaddle, SlowBall, SpeedBall, MadBall, InvPaddle, ShadowBall, SpeedPad, SlowPad, LittleEnemies, SlowEnemies, SpeedEnemies };

    enum GameState { MainMenu, Paused, Playing, MPlaying, LevelSelect, Instructions, Transition, Credits, StartScreen, Player2Controller };
    enum PauseCode { Resume, Exit };
}
