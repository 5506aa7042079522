/*
 * Pop-up asking the player to confirm leaving a game screen. When the screen is active, A swaps to
 * "MainMenu" and B swaps back to whichever screen the pop-up covers. Update runs input first.
 * While fading out toward some screen other than the covered one, it pushes its own transition
 * position onto the covered screen, so both fade together.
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
    /// <summary>
    /// Exit Menu, used whenever the user presses the exit game option
    /// </summary>
    public class ExitConfirmation : Screen
    {
        private Sprite back = new Sprite("Exit Confirmation//exit confirmation");

   
        public ExitConfirmation()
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
        public override void HandleInput()
        {
            // Input is ignored during fades, so a press mid-transition cannot start a second swap.
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
            {
                    GameManager.screens.SwapScreen(myName, "MainMenu");
            }
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B)||GameManager.input.KeyPressed(Keys.B))
            {
                // Returning through covering.myName lets the same pop-up serve any screen it is
                // opened over.
                GameManager.screens.SwapScreen(myName, covering.myName);
            }
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            
            // Going to the main menu fades the covered screen out with the pop-up. Going back with
            // B leaves the covered screen's transition alone.
            if (currentScreenState == ScreenState.TransitionOff && toScreen != covering)
            {
                covering.SetTransitionPosition(transitionPosition);
            }

            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
