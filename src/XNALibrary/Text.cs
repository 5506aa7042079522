using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A sprite font that draws into the batch the current screen has begun.
    /// </summary>
    public class Text
    {
        /// <summary>
        /// Left: the text ends at the position; Center: it is centred on it.
        /// </summary>
        public enum Justification { Left, Center }

        SpriteFont font;

        public Text(string fontName)
        {
            font = GameManager.content.Load<SpriteFont>(fontName);
        }

        public void Draw(string text, Vector2 position, Color color)
        {
            Draw(text, position, color, 0f, Justification.Center);
        }

        public void Draw(string text, Vector2 position, Color color, float rotation, Justification justification)
        {
            Vector2 size = font.MeasureString(text);
            Vector2 origin = new Vector2(justification == Justification.Left ? size.X : size.X / 2, size.Y / 2);
            GameManager.spriteBatch.DrawString(font, text, position, color, rotation, origin, 1f, SpriteEffects.None, 0f);
        }
    }
}
