/*
 * Defines the power-ups that enemies release: each one owns its own ball that bounces around the
 * arena until a paddle catches it. BPowerUp.Update reflects that ball off the left and right
 * limits and hands movement and the top and bottom bounces to BBall.Update. getObject builds the
 * subclass for an EPowerUp value. Each subclass changes shared BLevel state in ActivatePowerUp (a
 * paddle's size, speed or controls, the main ball's speed or look, or every enemy) and undoes it
 * in DeActivatePowerUp. DeActivatePowerUp must follow ActivatePowerUp on the same object, because
 * the paddle it restores is the one remembered then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Beach_Paddle
{
    public abstract class BPowerUp
    {
        /// <summary>
        /// Every subclass constructor sets timeLeft to 10.
        /// </summary>
        public double timeLeft,
            beforeTime = 1;
        /// <summary>
        /// The collectible ball, built from the releasing enemy; it moves at speed 3 and is 48
        /// pixels wide.
        /// </summary>
        public BBall powerBall;
        /// <summary>
        /// Set by ActivatePowerUp so DeActivatePowerUp affects the same paddle.
        /// </summary>
        public bool isLeft;

        #region Abstract Methods
        abstract public void ActivatePowerUp(bool isLeft);
        abstract public void DeActivatePowerUp();
        #endregion

        #region Update and Draw
        /// <summary>
        /// The side walls are checked before moving, so a ball past a wall turns around on this
        /// tick.
        /// </summary>
        public void Update()
        {
            if (powerBall.CBox.X <= BLevel.CLeft)
            {
                // Horizontal reflection: 30 becomes 150, and 200 becomes -20, which Direction
                // stores as 340.
                powerBall.Direction = 180 - powerBall.Direction;
            }

            else if (powerBall.CBox.Right >= BLevel.CRight)
            {
                powerBall.Direction = 180 - powerBall.Direction;
            }

            powerBall.Update();
        }

        public void Draw()
        {
            powerBall.Draw();
        }
        #endregion

        #region Specific Implementations
        /// <summary>
        /// Returns null for any value that no case matches.
        /// </summary>
        public static BPowerUp getObject(EPowerUp value, BEnemy ene)
        {
            switch (value)
            {
                case EPowerUp.BigPaddle: return new BPBigPaddle(ene);
                case EPowerUp.InvPaddle: return new BPInvPaddle(ene);
                case EPowerUp.LittleEnemies: return new BPLittleEnemies(ene);
                case EPowerUp.LittlePaddle: return new BPLittlePaddle(ene);
                case EPowerUp.MadBall: return new BPMadBall(ene);
                case EPowerUp.ShadowBall: return new BPShadowBall(ene);
                case EPowerUp.SlowBall: return new BPSlowBall(ene);
                case EPowerUp.SlowEnemies: return new BPSlowEnemies(ene);
                case EPowerUp.SlowPad: return new BPSlowPad(ene);
                case EPowerUp.SpeedBall: return new BPSpeedBall(ene);
                case EPowerUp.SpeedEnemies: return new BPSpeedEnemies(ene);
                case EPowerUp.SpeedPad: return new BPSpeedPad(ene);
            }
            return null;
        }
        #endregion
    }

    public class BPBigPaddle : BPowerUp
    {
        /// <summary>
        /// Each subclass has its own static texture, which must be set before an object is built:
        /// BBall copies the reference at construction.
        /// </summary>
        public static Texture2D t_ref;
        public BPBigPaddle(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        /// <summary>
        /// Full height: scale 1 gives a 148-pixel hitbox and a half-height of 74.
        /// </summary>
        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;

            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }

            affectedPaddle.scale.Y = 1.0f;
            affectedPaddle.bounds.Height = (int)(148 * affectedPaddle.scale.Y);
            affectedPaddle.halfHeight = affectedPaddle.bounds.Height / 2.0f;
        }

        public override void DeActivatePowerUp()
        {
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }

            // Restores the fixed 0.75 scale (111 pixels, half-height 55.5), not whatever scale was
            // in effect before activation.
            affectedPaddle.scale.Y = 0.75f;
            affectedPaddle.bounds.Height = (int)(148 * affectedPaddle.scale.Y);
            affectedPaddle.halfHeight = affectedPaddle.bounds.Height / 2.0f;
        }
    }

    public class BPLittlePaddle : BPowerUp
    {
        public static Texture2D t_ref;
        public BPLittlePaddle(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;

            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }

            // Half scale gives a 74-pixel hitbox and a half-height of 37, halving the range of hit
            // positions that return the ball.
            affectedPaddle.scale.Y = 0.5f;

            affectedPaddle.bounds.Height = (int)(148 * affectedPaddle.scale.Y);
            affectedPaddle.halfHeight = affectedPaddle.bounds.Height / 2.0f;
        }

        public override void DeActivatePowerUp()
        {
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }

            affectedPaddle.scale.Y = 0.75f;
            affectedPaddle.bounds.Height = (int)(148 * affectedPaddle.scale.Y);
            affectedPaddle.halfHeight = affectedPaddle.bounds.Height / 2.0f;
        }
    }

    public class BPSlowBall : BPowerUp
    {
        public static Texture2D t_ref;
        public BPSlowBall(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
                // Relative change: a main ball at speed 8 drops to 3, and deactivation adds the 5
                // back, so overlapping slow and speed power-ups stack and unwind.
                BLevel.ball.Speed -= 5;
        }

        public override void DeActivatePowerUp()
        {
                BLevel.ball.Speed += 5;
        }
    }

    public class BPSpeedBall : BPowerUp
    {
        public static Texture2D t_ref;
        public BPSpeedBall(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            // Raises the main ball's base speed, which also lengthens its trail in BBall.DrawBall.
            BLevel.ball.Speed += 4;
        }

        public override void DeActivatePowerUp()
        {
            BLevel.ball.Speed -= 4;
        }
    }

    public class BPMadBall : BPowerUp
    {
        public static Texture2D t_ref;
        public BPMadBall(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            BLevel.ball.isMad = true;
            // With mad_count at -1, the ball's next Update starts a fresh 20-tick wobble with a
            // new random direction.
            BLevel.ball.mad_count = -1;
        }

        public override void DeActivatePowerUp()
        {
            BLevel.ball.isMad = false;
        }
    }

    public class BPInvPaddle : BPowerUp
    {
        public static Texture2D t_ref;
        public BPInvPaddle(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }
            // Swaps the paddle's up and down controls until deactivation.
            affectedPaddle.isInverse = true;
        }

        public override void DeActivatePowerUp()
        {
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }
            affectedPaddle.isInverse = false;
        }
    }

    public class BPShadowBall : BPowerUp
    {
        public static Texture2D t_ref;
        public BPShadowBall(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            // While set, the main ball is drawn with BPShadowBall's own texture instead of its
            // normal one.
            BLevel.ball.isShadow = true;
        }

        public override void DeActivatePowerUp()
        {
            BLevel.ball.isShadow = false;
        }
    }

    public class BPSpeedPad : BPowerUp
    {
        public static Texture2D t_ref;
        public BPSpeedPad(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }
            // Paddle steps are speed times 1.5, so at friction 1 a paddle of speed 10 goes from 15
            // to 21 pixels per step.
            affectedPaddle.speed += 4;
        }

        public override void DeActivatePowerUp()
        {
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }
            affectedPaddle.speed -= 4;
        }
    }

    public class BPSlowPad : BPowerUp
    {
        public static Texture2D t_ref;
        public BPSlowPad(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }
            // Speed 10 becomes 6, so a step at friction 1 drops from 15 to 9 pixels.
            affectedPaddle.speed -= 4;
        }

        public override void DeActivatePowerUp()
        {
            BPaddle affectedPaddle = null;
            if (isLeft)
            {
                affectedPaddle = BLevel.left;
            }
            else
            {
                affectedPaddle = BLevel.right;
            }
            affectedPaddle.speed += 4;
        }
    }

    public class BPLittleEnemies : BPowerUp
    {
        public static Texture2D t_ref;
        public BPLittleEnemies(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            foreach (BEnemy e in BLevel.enemies)
            {
                // Sets an absolute scale on every enemy in the list at activation; deactivation
                // resets each one in the list to 1.
                e.setScale(new Vector2(0.65f, 0.65f));
            }
        }

        public override void DeActivatePowerUp()
        {
            foreach (BEnemy e in BLevel.enemies)
            {
                e.setScale(new Vector2(1f, 1f));
            }
        }
    }

    public class BPSlowEnemies : BPowerUp
    {
        public static Texture2D t_ref;
        public BPSlowEnemies(BEnemy ene)
        {
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            foreach (BEnemy e in BLevel.enemies)
            {
                // Lowers each enemy's pix_add by one; deactivation raises it by one, so the change
                // is relative and stacks.
                e.pix_add--;
            }
        }

        public override void DeActivatePowerUp()
        {
            foreach (BEnemy e in BLevel.enemies)
            {
                e.pix_add++;
            }
        }
    }
}
