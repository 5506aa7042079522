/*
 * Wraps one Sprite that the player places in a scene, together with a collision rectangle, a tint
 * index and flip and rotation settings. The rectangle is copied from the sprite's SpriteRect in
 * the constructor and after each Update. The overload that takes a cursor moves the sprite there
 * first, so a held item's rectangle follows the cursor. CheckCollision tests a point against the
 * rectangle from the most recent of these.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;

namespace BranoRex
{
    public class Graphic
    {
        Sprite texture;
        Rectangle collisionBox;
        /// <summary>
        /// Tint index from 0 to 7, mapped to a color in Draw(SpriteBatch).
        /// </summary>
        int color = 0;

        public string Asset 
        { 
            get 
            { 
                return texture.AssetName; 
            } 
        }

        public Graphic(Vector2 pos, Sprite tex)
        {
            texture = tex;
            texture.Position = pos; 
            // The box is read after the position is assigned, so it matches where the sprite was
            // placed.
            collisionBox = tex.SpriteRect;
        }

        public void LoadContent(ContentManager content)
        {
            texture.LoadContent(content);
        }

        public void Update(GameTime gameTime)
        {
            // Only sprites with more than one frame are advanced, which leaves static images
            // untouched.
            if (texture.FrameNum > 1)
                texture.Update(gameTime);

            collisionBox = texture.SpriteRect;
        }

        public void Update(GameTime gameTime, Vector2 cursor)
        {
            if (texture.FrameNum > 1)
                texture.Update(gameTime);

            texture.Position = cursor;
            collisionBox = texture.SpriteRect;
        }

        public bool CheckCollision(Vector2 pos)
        {
            // The position is truncated to whole pixels, for example (10.9, 5.2) becomes (10, 5).
            // Rectangle.Contains counts the left and top edges as inside but not the right and
            // bottom edges.
            if (collisionBox.Contains(new Point((int)pos.X, (int)pos.Y)))
            {
                return true;
            }
            else
                return false;
        }

        public void ChangeColor()
        {
            // The index cycles through 0 to 7, for example 7 goes to 8, which wraps back to 0.
            color++;

            if (color >= 8)
                color = 0;
        }

        public void ChangeDirection()
        {
            // Cycles None, then FlipHorizontally, then FlipVertically, then back to None. Any
            // other effect value, such as both flags combined, is left unchanged.
            if (texture.Effect == SpriteEffects.None)
            {
                texture.Effect = SpriteEffects.FlipHorizontally;
            }
            else if (texture.Effect == SpriteEffects.FlipHorizontally)
            {
                texture.Effect = SpriteEffects.FlipVertically;
            }
            else if (texture.Effect == SpriteEffects.FlipVertically)
            {
                texture.Effect = SpriteEffects.None;
            }
        }

        public void Rotate(float angle)
        {
            // Sets an absolute angle rather than adding to the current one, so repeated calls with
            // 90° leave the rotation at 90°.
            texture.Rotation = angle;
        }

        public void Draw(SpriteBatch batch)
        {
            switch (color)
            {
                case 0:
                    texture.Draw(batch, Color.White);
                    break;
                case 1:
                    texture.Draw(batch, Color.Red);
                    break;
                case 2:
                    texture.Draw(batch, Color.Green);
                    break;
                case 3:
                    texture.Draw(batch, Color.Blue);
                    break;
                case 4:
                    texture.Draw(batch, Color.DeepPink);
                    break;
                case 5:
                    texture.Draw(batch, Color.Purple);
                    break;
                case 6:
                    texture.Draw(batch, Color.Orange);
                    break;
                case 7:
                    texture.Draw(batch, Color.Yellow);
                    break;
            }
        }

        /// <summary>
        /// Outlines the collision rectangle in orange using Rectangle2D, showing the area
        /// CheckCollision tests.
        /// </summary>
        public void Draw(PrimitiveBatch primBatch)
        {
            Rectangle2D.Draw(primBatch, collisionBox, Color.Orange);
        }
    }
}
