/*
 * Skating mini-game in which the player steers a boy around a rink, spins on demand and watches
 * snow fall over the scene. HandleInput moves the single shared boyPos, picks which of the boy
 * sprites is current in boyTexture and starts spins. Update then copies boyPos to every boy
 * sprite, advances the two animated sprites and ends the spin when its loop count reaches zero.
 * Draw paints the background, the current boy sprite and two stacked copies of the scrolling snow.
 * Back opens the "Exit" pop-up.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using Microsoft.Xna.Framework.Audio;

namespace BranoRex
{
    /// <summary>
    ///  Happy boy skating screen
    /// </summary>
    public class SkatingGame : Screen
    {
        #region Fields

        private Sprite back = new Sprite("Skating//background");
        private Sprite boySkating = new Sprite("Skating//boy skating", 3, 14, 90, 200, 42, 10f);
        private Sprite boyBack = new Sprite("Skating//boy back");
        private Sprite boyFront = new Sprite("Skating//boy front");
        private Sprite boySpin = new Sprite("Skating//boy spin", 3, 9, 135, 200, 27, 20f);
        private Sprite snow = new Sprite("Skating//snowballs");
        /// <summary>
        /// Points at one of the four boy sprites, and only that one is drawn. It starts as the
        /// skating animation.
        /// </summary>
        private Sprite boyTexture;
        /// <summary>
        /// The single position shared by all boy sprites. Update copies it to each one, so
        /// switching sprites never makes the boy jump on screen.
        /// </summary>
        private Vector2 boyPos;
        /// <summary>
        /// True while the spin plays. It stops direction input from changing boyTexture and stops a
        /// new spin from starting.
        /// </summary>
        private bool jumping = false;

        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public SkatingGame()
        {
            currentScreenState = ScreenState.TransitionOff;
            transitionOffTime = TimeSpan.FromSeconds(1.0);
            transitionOnTime = TimeSpan.FromSeconds(1.0);

            // The start point (640, 400) lies inside the clamp range applied in HandleInput.
            boyPos = new Vector2(640, 400);
            boySkating.Position = boyPos;
            boySkating.Scale = new Vector2(.777f);
            boyFront.Position = boyPos;
            boyFront.Scale = new Vector2(.9f);
            boyBack.Position = boyPos;
            boyBack.Scale = new Vector2(.9f);
            boySpin.Scale= new Vector2(.777f);
            boySpin.Position = boyPos;
            boyTexture = boySkating;

            snow.Position = new Vector2(640, 360);
            
        }

        public override void SwappedHandler()
        {
            // Coming back from the "Exit" pop-up does not call PlaySong here; every other arrival
            // starts "Show Your Moves".
            if (fromScreen.myName!="Exit")
                GameManager.audio.PlaySong("Show Your Moves");
            base.SwappedHandler();
        }
        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            boySkating.LoadContent(GameManager.content);
            boyBack.LoadContent(GameManager.content);
            boyFront.LoadContent(GameManager.content);
            boySpin.LoadContent(GameManager.content);
            snow.LoadContent(GameManager.content);
            base.LoadContent();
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

            // Back opens the Exit pop-up over this screen; the directions below are still read in
            // the same frame.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Back) ||
                GameManager.input.KeyPressed(Keys.Back))
                GameManager.screens.SwapScreen(myName, "Exit");

            // The directions form an else-if chain, so only one applies per frame, with priority
            // up, down, left, right. A diagonal stick therefore moves only vertically. A stick Y
            // below -0.5 counts as up here.
            if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadUp) ||
                GameManager.input.IsKeyDown(Keys.Up) ||
                GameManager.input.ThumbStickPositionY(GameManager.player.Index) < -.5f)
            {
                // Moving up flips the skating and spin sprites, just as moving left does; down and
                // right restore the unflipped effect.
                boySkating.Effect = SpriteEffects.FlipHorizontally;
                boySpin.Effect = SpriteEffects.FlipHorizontally;
                if (!jumping)
                    boyTexture = boyBack;
                // Each held direction moves the boy 2 units per HandleInput call.
                boyPos += new Vector2(0, -2);
            }
            else if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadDown) ||
                GameManager.input.IsKeyDown(Keys.Down) ||
                GameManager.input.ThumbStickPositionY(GameManager.player.Index) > .5f)
            {
                boySkating.Effect = SpriteEffects.None;
                boySpin.Effect = SpriteEffects.None;
                if (!jumping)
                    boyTexture = boyFront;
                boyPos += new Vector2(0, 2);
            }
            else if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadLeft) ||
                GameManager.input.IsKeyDown(Keys.Left) ||
                GameManager.input.ThumbStickPositionX(GameManager.player.Index) < -.5f)
            {
                boySkating.Effect = SpriteEffects.FlipHorizontally;
                boySpin.Effect = SpriteEffects.FlipHorizontally;
                if (!jumping)
                    boyTexture = boySkating;
                boyPos += new Vector2(-2, 0);
            }
            else if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadRight) ||
                GameManager.input.IsKeyDown(Keys.Right) ||
                GameManager.input.ThumbStickPositionX(GameManager.player.Index) > .5f)
            {
                boySkating.Effect = SpriteEffects.None;
                boySpin.Effect = SpriteEffects.None;
                if (!jumping)
                    boyTexture = boySkating;
                boyPos += new Vector2(2, 0);
            }
            else
            {
                //the boy is not moving. Stop animating
                if (!jumping)
                    boyTexture.CurrFrame = 0;
            }

            // Either trigger, or L on the keyboard, starts a spin. Holding it does nothing more,
            // because jumping is already true.
            if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.LeftTrigger) ||
                GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.RightTrigger) ||
                GameManager.input.IsKeyDown(Keys.L))
            {
                if (!jumping)
                {
                    boyTexture = boySpin;
                    if (!jumping)
                    {
                        // Play(1) pairs with the LoopNumber check in Update, which clears jumping
                        // once the value reads 0. The applause sounds once per spin.
                        boySpin.Play(1);
                        GameManager.audio.PlaySound("Applause");
                    }
                    jumping = true;
                }
            }

            // Clamping comes after movement. For example, X at 1130 plus 2 gives 1132, which is
            // pulled back to 1130. Y stays between 300 and 550.
            boyPos.X = MathHelper.Clamp(boyPos.X, 200, 1130);
            boyPos.Y = MathHelper.Clamp(boyPos.Y, 300, 550);

            base.HandleInput();
        }
        #endregion

        #region Update
        /// <summary>
        /// Handle User Input, Update game logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Order matters here: input updates boyPos, then the snow scrolls, then the position
            // is copied to the sprites before they animate.
            HandleInput();
            ScrollSnow(gameTime);
            boyFront.Position=boyPos;
            boyBack.Position=boyPos;
            boySkating.Position=boyPos;
            boySpin.Position = boyPos;
            // Both animated sprites advance every frame, even when the other one is showing.
            boySkating.Update(gameTime);
            boySpin.Update(gameTime);
            if (jumping)
            {
                // This check is the only place a spin ends; until then, direction input cannot
                // replace the spin sprite.
                if (boySpin.LoopNumber == 0)
                    jumping = false;
            }
            base.Update(gameTime);
        }
        public void ScrollSnow(GameTime gameTime)
        {
            // Snow falls 3 units per Update. Starting at Y 360, it first passes 1080 at 1083,
            // after 241 calls, and is then reset to 360.
            snow.Position += new Vector2(0, 3);
            if (snow.Position.Y > 1080)
                snow.Position = new Vector2(640, 360);
        }
        /// <summary>
        /// Redraw the game elements based on the current state of the game.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            // base game draw code
            spriteBatch.Begin();

            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            // Only the sprite boyTexture currently points at is drawn, at its own Position.
            boyTexture.Draw(spriteBatch, Color.White * transitionPosition);
            // One copy is drawn a full texture height above the snow's position and one at it, so
            // the two stack vertically while the layer scrolls.
            snow.Draw(spriteBatch, snow.Position - new Vector2(0, snow.Height), Color.White * transitionPosition);
            snow.Draw(spriteBatch, Color.White * transitionPosition);

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
