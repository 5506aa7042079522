/*
 * Title card shown before sledding. It plays the "Breakdown" song each time it is swapped to,
 * shows one background image that fades with the transition, and replaces itself with "Sledding"
 * when A is pressed.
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
    public class StartSledding : Screen
    {
        Sprite back = new Sprite(@"Sledding//Flip//begin sledding background");

        public StartSledding()
            : base()
        {
            currentScreenState = ScreenState.TransitionOn;

            this.transitionOffTime = TimeSpan.FromSeconds(1);
            this.transitionOnTime = TimeSpan.FromSeconds(1);
        }

        public override void SwappedHandler()
        {
            // The song starts on every swap into this screen, not only the first one.
            GameManager.audio.PlaySong("Breakdown");

            base.SwappedHandler();
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // No input is read until the fade-in has finished and the screen is Active.
            if (currentScreenState != ScreenState.Active)
                return;

            // A uses SwapReplace, as the tumble cutscene does, rather than the SwapScreen used by
            // the popups.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
                GameManager.screens.SwapReplace(myName, "Sledding");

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

            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
