/*
 * Cuts a texture into a horizontal strip of equal-width frames and draws a chosen frame through a
 * shared SpriteBatch, with optional horizontal or vertical flips, rotation or scaling. Frame
 * numbers wrap, so callers can pass an ever-growing counter.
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
    public class BFrameAnimation
    {
        /// <summary>
        /// Shared by all animations and must be assigned before any Draw call.
        /// </summary>
        public static SpriteBatch sprite { get; set; }

        Texture2D texture;
        int frame_width;
        int max_frames;
        Rectangle[] rects;
        /// <param name="r_tex">Reference to the texture</param>
        /// <param name="fWidth">Width of each frame</param>
        public BFrameAnimation(ref Texture2D r_tex, int fWidth)
        {
            texture = r_tex;
            frame_width = fWidth;
            // Integer division: a 512-pixel texture with 128-pixel frames gives 4 frames, and any
            // leftover pixels on the right are never drawn.
            max_frames = texture.Width / fWidth;
            rects = new Rectangle[max_frames];
            for (int i = 0; i < max_frames; i++)
            {
                rects[i] = new Rectangle(i * fWidth, 0, fWidth, texture.Height);
            }
        }
        public void DrawHInv(Vector2 pos, int frame)
        {
            // Frame 9 of a 4-frame strip shows frame 1.
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0.0f);
        }
        public void DrawVInv(Vector2 pos, int frame)
        {
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.FlipVertically, 0.0f);
        }
        public void DrawHVInv(Vector2 pos, int frame)
        {
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.FlipVertically | SpriteEffects.FlipHorizontally, 0.0f);
        }
        public void Draw(Vector2 pos, float rot, int frame)
        {
            // Rotation is given in degrees, and the frame turns about its centre, so pos is where
            // the centre lands; the unrotated overloads place the frame's top-left corner at pos.
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White, MathHelper.ToRadians(rot), new Vector2(frame_width / 2, texture.Height / 2), 1.0f, SpriteEffects.None, 0.0f);
        }
        public void DrawHInv(Vector2 pos, float rot, int frame)
        {
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White, MathHelper.ToRadians(rot), new Vector2(frame_width / 2, texture.Height / 2), 1.0f, SpriteEffects.FlipHorizontally, 0.0f);
        }
        public void Draw(Vector2 pos, int frame)
        {
            // Uses plain colour with no rotation, flip or scale.
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White);
        }
        public void DrawScale(Vector2 pos, int frame, Vector2 scale)
        {
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White, 0.0f, Vector2.Zero, scale, SpriteEffects.None, 0.0f);
        }
        public void DrawHInvScale(Vector2 pos, int frame, Vector2 scale)
        {
            sprite.Draw(texture, pos, rects[frame % max_frames], Color.White, 0.0f, Vector2.Zero, scale, SpriteEffects.FlipHorizontally, 0.0f);
        }
    }
}
