/*
 * Popup screen that asks whether to leave the game. Pressing A swaps it for the screen registered
 * as "Credits", and pressing B swaps back to the screen this popup covers. Input is read only once
 * the screen is fully Active, and the single background image fades in and out with the screen's
 * transition position.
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
    public class FinalExitConfirmation : Screen
    {
        Sprite back = new Sprite(@"Final Exit Confirmation//final exit confirmation");

        public FinalExitConfirmation()
            : base()
        {
            // Starting in TransitionOn makes the popup fade in over one second rather than appear
            // at once.
            currentScreenState = ScreenState.TransitionOn;

            this.IsPopup = true;
            this.transitionOffTime = TimeSpan.FromSeconds(1);
            this.transitionOnTime = TimeSpan.FromSeconds(1);
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Ignoring input during either transition keeps a press from starting a second swap
            // while one is already fading.
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
                GameManager.screens.SwapScreen(myName, "Credits");

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) || GameManager.input.KeyPressed(Keys.B))
                GameManager.screens.SwapScreen(myName, covering.myName);

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Multiplying White by transitionPosition fades the image: at 0 it is invisible and at
            // 1 it is fully opaque.
            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
