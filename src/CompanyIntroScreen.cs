/*
 * Plays a full-screen intro video once and then moves on to the title screen. Update starts
 * playback when the screen is active and nothing has played yet, sets hasLooped as soon as the
 * player reports Playing, and asks the screen manager to swap to "Title" once playback has stopped
 * after that. Draw shares the hasLooped flag: it shows live video frames while the player is not
 * stopped, then keeps redrawing the last fetched frame once the video has finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using System;

namespace BranoRex
{
    public class CompanyIntroScreen : Screen
    {
        #region Fields
        public VideoPlayer player;
        public Video companyVideo;
        public Texture2D companyVideoTexture;
        public Rectangle videoRect;

        /// <summary>
        /// Stays false until the player has been seen in Playing; it separates "stopped because
        /// never started" from "stopped because finished", so the video is played only once.
        /// </summary>
        private bool hasLooped = false;

        #endregion

        #region Initialization

        public CompanyIntroScreen()
        {

        }

        public override void Initialize()
        {
            CurrentScreenState = ScreenState.TransitionOn;
            // Only the transition-off time is set here, at three seconds.
            transitionOffTime = TimeSpan.FromSeconds(3);
            base.Initialize();
        }

        public override void LoadContent()
        {
            companyVideo = GameManager.content.Load<Video>("CompanyIntro");
            player = new VideoPlayer();
            // Covers the whole screen with the screen manager's width and height, so each video
            // frame is stretched to fill it.
            videoRect = new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight);

            base.LoadContent();
        }
        #endregion

        #region Handle Input

        public override void HandleInput()
        {
            base.HandleInput();
        }

        #endregion

        public override void Update(GameTime gameTime)
        {

            // Without the hasLooped check, the video would start again every time it stops.
            if (currentScreenState == ScreenState.Active && player.State == MediaState.Stopped && !hasLooped)
            {
                player.Play(companyVideo);
            }

            // This flag is what both the swap below and the Draw fallback wait for.
            if (player.State == MediaState.Playing)
            {
                hasLooped = true;
            }

            // Swaps to the title once the video has played and stopped.
            if (currentScreenState == ScreenState.Active && player.State == MediaState.Stopped && hasLooped)
            {
                GameManager.screens.SwapScreen("CompanyIntro", "Title", "CompanyIntro");
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // While playing or paused, the current frame is taken from the player and drawn faded
            // by TransitionPosition.
            if (player.State != MediaState.Stopped)
            {
                companyVideoTexture = player.GetTexture();
                spriteBatch.Draw(companyVideoTexture, videoRect, Color.White * TransitionPosition);
            }

            else if (player.State == MediaState.Stopped && hasLooped)
            {
                // After the video ends, the last frame fetched is redrawn, so the screen holds
                // that image instead of going blank.
                spriteBatch.Draw(companyVideoTexture, videoRect, Color.White * TransitionPosition);
            }

            base.Draw(spriteBatch, primBatch);
            spriteBatch.End();
        }
    }
}
