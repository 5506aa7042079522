/*
 * Film-strip selector for the scene builder. It holds an index from 0 to 10 that wraps at both
 * ends, and on each Draw it eases its image toward the position for that index.
 */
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
    public class Strip
    {
        public enum SelectionDir { up, down }

        public int Selection
        {
            get
            {
                return selection;
            }
        }
        int selection = 0;

        Sprite texture = new Sprite(@"Scene//film strip");

        public Strip()
        {
            texture.Position = new Vector2(194, 640);
        }

        public void LoadContent(ContentManager content)
        {
            texture.LoadContent(content);
        }

        public void ChangeSelection(SelectionDir dir)
        {
            if (dir == SelectionDir.up)
                selection--;
            else
                selection++;

            // The index wraps at both ends, for example up from 0 gives 10 and down from 10 gives
            // 0.
            if (selection < 0)
                selection = 10;
            if (selection > 10)
                selection = 0;
        }

        public void Draw(SpriteBatch batch, Color color)
        {

            // The target y is 640 + 329 - 120 × selection, which is 969 for index 0 and -231 for
            // index 10. SmoothStep with 0.25 moves about 15.6% of the remaining distance per draw,
            // so the strip glides into place.
            float y = 329 - (120 * selection);
            texture.Position = Vector2.SmoothStep(texture.Position, new Vector2(194, 640 + y), .25f);
            texture.Draw(batch, color);
        }
    }
}
