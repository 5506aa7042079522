/*
 * Pop-up that invites a trial player to buy the full game. While the screen is active, A returns
 * to "MainMenu". X tries the marketplace, then the system sign-in guide, and finally falls back to
 * the game's own "SignIn" pop-up, each step used only if the previous call throws. Update also
 * watches trial mode and leaves for the main menu by itself once the game is no longer a trial.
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
    /// The Point of sale page. Allow the user to visit the marketplace to buy the full game.
    /// </summary>
    public class PurchaseScreen : Screen
    {
        #region Fields

        /// <summary>
        /// Background drawn for the whole time the pop-up is up, faded by transitionPosition.
        /// </summary>
        private Sprite back = new Sprite("Trial//purchase screen");
        #endregion

        #region Initialization

        public PurchaseScreen()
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

        #region HandleInput

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            // A simply backs out to the main menu without buying.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)||GameManager.input.KeyPressed(Keys.A))
            {
                GameManager.screens.SwapScreen(myName, "MainMenu");
            }
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X) || GameManager.input.KeyPressed(Keys.X))
            {
                // Any exception from the marketplace call is caught, and the sign-in guide is
                // tried next.
                try
                {
                    Guide.ShowMarketplace(GameManager.player.Index);
                }
                catch
                {
                    // ShowSignIn(1, true) asks for a single sign-in pane limited to online
                    // profiles.
                    try
                    {
                        // When the sign-in guide cannot be shown either, the sign-in pop-up
                        // tells the user instead.
                        Guide.ShowSignIn(1, true);
                    }
                    catch
                    {
                        // The in-game SignIn pop-up is the last resort when both guide calls
                        // throw.
                        GameManager.screens.SwapScreen(myName, "SignIn");
                    }
                }
            }
            
            base.HandleInput();
        }
        #endregion

        #region Update

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            // The condition holds only when the game is not in trial mode and this screen is
            // active. After a purchase the pop-up closes itself, and MainMenu then swaps in its
            // full background.
            if (!(Guide.IsTrialMode || currentScreenState != ScreenState.Active))
            {
                GameManager.screens.SwapScreen(myName, "MainMenu");
            }

            base.Update(gameTime);
        }
        #endregion

        #region Draw
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
