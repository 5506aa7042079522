using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Microsoft.Xna.Framework.Audio;

namespace BranoRex
{
    /// <summary>
    /// Credits. May not seem important to some, but after hours of working on a game,
    /// you want the people who work on it to be noticed, right?
    /// </summary>
    public class CreditsScreen : Screen
    {
        /// <summary>
        /// Last screen before the program ends.
        /// </summary>
        private Sprite back = new Sprite("Credits//Credits");

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public CreditsScreen()
        {
            // Starts off so the manager can transition it on.
            currentScreenState = ScreenState.TransitionOff;
            transitionOffTime = TimeSpan.FromSeconds(1.0);
            transitionOnTime = TimeSpan.FromSeconds(1.0);
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            base.LoadContent();
        }
        #endregion

        #region HandleInput
        /// <summary>
        /// Exit the game when the user confirms.
        /// </summary>
        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)||GameManager.input.KeyPressed(Keys.A))
            {
                // A ends the game outright; this screen offers no way back to the menu.
                GameManager.game.Exit();
            }

            base.HandleInput();
        }
        #endregion

        #region Update
        /// <summary>
        /// Handle User Input, Update game logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            HandleInput();
            base.Update(gameTime);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Redraw the game elements based on the current state of the game.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            // base game draw code
            spriteBatch.Begin();
            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
