/*
 * Fades in a message, a scaled A-button icon and a prompt, and swaps to "MainMenu" when A is
 * pressed while Active. While fading out toward a screen other than the one it covers, it copies
 * its own transitionPosition onto the covered screen on every update, so the two fade out
 * together.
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
    /// Popup over the snowflake game; A returns to the main menu.
    /// </summary>
    public class ScoreScreen : Screen
    {
        Sprite aButton = new Sprite(@"Snowflake//ButtonAFinished");

        public ScoreScreen()
            : base()
        {
            currentScreenState = ScreenState.TransitionOn;

            this.IsPopup = true;
            this.transitionOffTime = TimeSpan.FromSeconds(1);
            this.transitionOnTime = TimeSpan.FromSeconds(1);
        }

        public override void LoadContent()
        {
            aButton.LoadContent(GameManager.content);

            // The scale is applied after loading and halves the icon so it fits the gap in the
            // prompt text.
            aButton.Scale = new Vector2(.5f);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
                GameManager.screens.SwapScreen(myName, "MainMenu");

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            // When the popup leaves for a different screen, the screen underneath would otherwise
            // stay fully drawn, so its fade is driven from here.
            if (currentScreenState == ScreenState.TransitionOff && toScreen != covering)
            {
                covering.SetTransitionPosition(transitionPosition);
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Both lines use the "Hobo" entry of gameText and fade with the screen.
            GameManager.gameText["Hobo"].Draw("Good Job!", new Vector2(640, 395), Color.Black * transitionPosition);
            // The run of spaces leaves room for the button icon, which is drawn at (591,432) just
            // left of the centred text.
            GameManager.gameText["Hobo"].Draw("Press    to Continue", new Vector2(640, 435), Color.Black * transitionPosition);
            aButton.Draw(spriteBatch, new Vector2(591, 432), Color.White * transitionPosition);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
