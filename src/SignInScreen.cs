/*
 * Pop-up telling the player that a sign-in is needed, reached from PurchaseScreen when neither the
 * marketplace nor the sign-in guide could be opened. Once the screen is active, B is its only
 * input and swaps back to "Purchase". Otherwise it just draws its background, faded by the
 * transition position.
 */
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
    /// Is this user signed in? 
    /// </summary>
    public class SignInScreen : Screen
    {
        #region Fields
        private Sprite back = new Sprite("Trial//sign in screen");
        #endregion

        #region Initialization

        public SignInScreen()
        {
            currentScreenState = ScreenState.TransitionOff;
            this.IsPopup = true;
            transitionOffTime = TimeSpan.FromSeconds(1.0);
            transitionOnTime = TimeSpan.FromSeconds(1.0);
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            base.LoadContent();
        }

        #endregion

        public override void HandleInput()
        {
            // Presses during a fade in or out are ignored.
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) ||GameManager.input.KeyPressed(Keys.B))
            {
                // B goes back to the purchase pop-up, where X can be tried again.
                GameManager.screens.SwapScreen(myName, "Purchase");
            }

            base.HandleInput();
        }

        #region Update

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            base.Update(gameTime);
        }
        #endregion

        #region Draw
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // The background fades with transitionPosition, like the other pop-ups.
            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
