/*
 * Power-up whose ball is built from an enemy. While active, it speeds up every enemy in the level
 * by two pixels per step, with timeLeft set to 10.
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
    public class BPSpeedEnemies:BPowerUp
    {
        public static Texture2D t_ref = null;
        public BPSpeedEnemies(BEnemy ene)
        {
            
            powerBall = new BBall(ref t_ref, ene);
            timeLeft = 10;
            
        }

        public override void ActivatePowerUp(bool isLeft)
        {
            this.isLeft = isLeft;
            // Deactivation subtracts the same 2, so the two calls must be paired over the same
            // enemy list, or enemies end at a changed speed.
            foreach (BEnemy en in BLevel.enemies)
            {
                en.pix_add+=2;
            }
        }
        public override void DeActivatePowerUp()
        {
            foreach (BEnemy en in BLevel.enemies)
            {
                en.pix_add-= 2;
            }       
        }
          
        
    }
}
