using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public enum ScreenState
    {
        TransitionOn,
        TransitionOff,
        Active,
        Paused,
        Exiting
    }

    /// <summary>
    /// One screen of the game. The ScreenManager sets its state on a swap; Update moves
    /// transitionPosition, used as the draw alpha, from 0 to 1 while it comes on and back to 0
    /// while it goes off.
    /// </summary>
    public class Screen
    {
        public ScreenState currentScreenState;
        public TimeSpan transitionOnTime = TimeSpan.Zero;
        public TimeSpan transitionOffTime = TimeSpan.Zero;
        public float transitionPosition;
        public bool IsPopup;
        public string myName;
        public Screen fromScreen;
        public Screen toScreen;
        /// <summary>
        /// The screen a pop-up shows over.
        /// </summary>
        public Screen covering;

        /// <summary>
        /// Setting the state through this property also puts the screen on top of the current
        /// screens, which is how the first screen is chosen.
        /// </summary>
        public ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set
            {
                currentScreenState = value;
                GameManager.screens.Show(this);
            }
        }

        public float TransitionPosition
        {
            get { return transitionPosition; }
        }

        public void SetTransitionPosition(float position)
        {
            transitionPosition = position;
        }

        public virtual void Initialize()
        {
        }

        public virtual void LoadContent()
        {
        }

        public virtual void HandleInput()
        {
        }

        /// <summary>
        /// Called when the screen manager swaps to this screen.
        /// </summary>
        public virtual void SwappedHandler()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
            if (currentScreenState == ScreenState.TransitionOn)
            {
                transitionPosition += Step(gameTime, transitionOnTime);
                if (transitionPosition >= 1)
                {
                    transitionPosition = 1;
                    currentScreenState = ScreenState.Active;
                }
            }
            else if (currentScreenState == ScreenState.TransitionOff)
            {
                transitionPosition = Math.Max(0, transitionPosition - Step(gameTime, transitionOffTime));
            }
        }

        private static float Step(GameTime gameTime, TimeSpan time)
        {
            if (time <= TimeSpan.Zero)
                return 1;
            return (float)(gameTime.ElapsedGameTime.TotalSeconds / time.TotalSeconds);
        }

        public virtual void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
        }
    }
}
