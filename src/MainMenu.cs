/*
 * Main menu that routes the player to the mini-games, and to a purchase pop-up in trial mode.
 * SwappedHandler chooses the background by trial mode and starts the theme song unless the menu
 * was reached from "Title". HandleInput reads buttons only while the screen is active. Back always
 * goes to "FinalExit". In trial mode only Y (Scene) and Start (Purchase) are offered. The full
 * version maps A, B, X and Y to the four games. Game screens are entered with SwapReplace, while
 * the Purchase pop-up and FinalExit use SwapScreen.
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
    public class MainMenu : Screen
    {
        /// <summary>
        /// Starts with the full-version background; SwappedHandler replaces it when trial mode is
        /// on.
        /// </summary>
        private Sprite back = new Sprite("Main Menu");

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainMenu()
        {
            currentScreenState = ScreenState.TransitionOff;
            transitionOffTime = TimeSpan.FromSeconds(1.0);
            transitionOnTime = TimeSpan.FromSeconds(1.0);
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            base.LoadContent();
        }

        /// <summary>
        /// In trial mode the trial background is loaded again on every call.
        /// </summary>
        public override void SwappedHandler()
        {
            if (Guide.IsTrialMode)
            {
                back = new Sprite("trial mode main menu");
                back.LoadContent(GameManager.content);
            }
            else
            {
                // In the full version a reload happens only if the trial background is the current
                // one. So after a purchase, the next call restores the full background.
                if (back.AssetName == "trial mode main menu")
                {
                    back = new Sprite("Main Menu");
                    back.LoadContent(GameManager.content);
                }
            }
            // The theme plays on every arrival except from "Title"; fromScreen must be set before
            // this runs.
            if (fromScreen.myName != "Title")
                GameManager.audio.PlaySong("Happy Boy End Theme");
            base.SwappedHandler();
        }
        #endregion

        #region HandleInput
        /// <summary>
        /// Respond to user input, changing state.
        /// </summary>
        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            // Back is checked before, and apart from, the trial-mode split, so it works in both
            // versions.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Back) || GameManager.input.KeyPressed(Keys.Back))
            {
                GameManager.screens.SwapScreen(myName, "FinalExit");
            }
            // Trial mode offers Y for the scene and Start for purchase. Start has no keyboard
            // alternative.
            if (Guide.IsTrialMode)
            {
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Y) || GameManager.input.KeyPressed(Keys.Y))
                    GameManager.screens.SwapReplace(myName, "Scene");
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Start))
                {
                    GameManager.screens.SwapScreen(myName, "Purchase");
                }

            }
            else
            {
                //full version
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
                    GameManager.screens.SwapReplace(myName, "Skating");
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) || GameManager.input.KeyPressed(Keys.B))
                    GameManager.screens.SwapReplace(myName, "StartSled");
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X) || GameManager.input.KeyPressed(Keys.X))
                    GameManager.screens.SwapReplace(myName, "Snowflake");
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Y) || GameManager.input.KeyPressed(Keys.Y))
                    GameManager.screens.SwapReplace(myName, "Scene");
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
            // Input is handled before base.Update on each frame.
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
            // Color.White scaled by transitionPosition fades the background in and out with the
            // screen transition.
            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
