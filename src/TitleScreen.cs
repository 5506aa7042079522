using System;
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
    /// Title screen: any of the four controllers pressing A, or the A key, goes to the main menu
    /// and becomes the game's player.
    /// </summary>
    public class TitleScreen : XNALibrary.Screen
    {
        Sprite back = new Sprite("Title page");

        public TitleScreen()
        {
            // It starts Paused, so the screen manager has to activate it before it takes input.
            this.currentScreenState = ScreenState.Paused;
            this.transitionOffTime = TimeSpan.FromSeconds(1.0);
            this.transitionOnTime = TimeSpan.FromSeconds(1.0);
        }
        public override void SwappedHandler()
        {
            GameManager.audio.PlaySong("Happy Boy End Theme");

            base.SwappedHandler();
        }

        #region LoadContent
        /// <summary>
        /// load all the content for the game
        /// </summary>
        public override void LoadContent()
        {
            this.back.LoadContent(GameManager.content);

            base.LoadContent();
        }
        #endregion

        #region HandleInput
        /// <summary>
        /// the screen's input events
        /// </summary>
        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.Active)
            {
                //check if the player wants to goto the main menu
                for (int i = 0; i < 4; ++i)
                    if (GameManager.input.ButtonPressed((PlayerIndex)i, Buttons.A) ||
                        GameManager.input.KeyPressed(Keys.A))
                    {
                        GameManager.screens.SwapScreen(this.myName, "MainMenu");
                        // Every later screen reads GameManager.player.Index, so this choice
                        // decides which pad controls the rest of the game.
                        GameManager.player.Index = (PlayerIndex)i;
                        break;
                    }

                base.HandleInput();
            }
        }
        #endregion

        /// <summary>
        /// Update any screen-specific game objects in here
        /// NOTE: self-contained game objects (like the particle
        /// system) can be called in self-contained classes
        /// </summary>
        /// <param name="gameTime">the gametiming mechanism</param>
        public override void Update(GameTime gameTime)
        {
            this.HandleInput();

            base.Update(gameTime);
        }

        #region Draw
        /// <summary>
        /// draw the game world and overlays
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            this.back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
