using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    /// <summary>
    /// The keyboard and the four pads, this frame and the last.
    /// </summary>
    public class InputManager
    {
        KeyboardState keys, lastKeys;
        GamePadState[] pads = new GamePadState[4];
        GamePadState[] lastPads = new GamePadState[4];

        public void Update()
        {
            lastKeys = keys;
            keys = Keyboard.GetState();
            for (int i = 0; i < 4; i++)
            {
                lastPads[i] = pads[i];
                pads[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        /// <summary>
        /// Down this frame and up the last.
        /// </summary>
        public bool KeyPressed(Keys key)
        {
            return keys.IsKeyDown(key) && lastKeys.IsKeyUp(key);
        }

        public bool IsKeyDown(Keys key)
        {
            return keys.IsKeyDown(key);
        }

        /// <summary>
        /// Down this frame and the last.
        /// </summary>
        public bool IsHoldingKey(Keys key)
        {
            return keys.IsKeyDown(key) && lastKeys.IsKeyDown(key);
        }

        public bool ButtonPressed(PlayerIndex index, Buttons button)
        {
            return pads[(int)index].IsButtonDown(button) && lastPads[(int)index].IsButtonUp(button);
        }

        public bool IsButtonDown(PlayerIndex index, Buttons button)
        {
            return pads[(int)index].IsButtonDown(button);
        }

        /// <summary>
        /// The stick in screen direction: Y grows downward, the pad's Y upward.
        /// </summary>
        public Vector2 ThumbStickPosition(PlayerIndex index, bool rightStick)
        {
            Vector2 stick = rightStick ? pads[(int)index].ThumbSticks.Right : pads[(int)index].ThumbSticks.Left;
            return new Vector2(stick.X, -stick.Y);
        }

        public float ThumbStickPositionX(PlayerIndex index)
        {
            return ThumbStickPosition(index, false).X;
        }

        public float ThumbStickPositionY(PlayerIndex index)
        {
            return ThumbStickPosition(index, false).Y;
        }
    }
}
