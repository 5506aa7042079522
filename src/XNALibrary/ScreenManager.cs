using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Keeps the screens by name and the current ones, bottom to top, and swaps between them.
    /// </summary>
    public class ScreenManager
    {
        public Rectangle safeArea;
        public int screenWidth;
        public int screenHeight;

        Dictionary<string, Screen> screens = new Dictionary<string, Screen>();
        List<Screen> current = new List<Screen>();
        /// <summary>
        /// Screens taken out of the game once they have left.
        /// </summary>
        List<Screen> dropping = new List<Screen>();

        public ScreenManager(GraphicsDeviceManager graphics)
        {
            screenWidth = graphics.PreferredBackBufferWidth;
            screenHeight = graphics.PreferredBackBufferHeight;
        }

        public void AddScreen(string name, Screen screen)
        {
            screen.myName = name;
            screens[name] = screen;
        }

        internal void Initialize(Viewport viewport)
        {
            screenWidth = viewport.Width;
            screenHeight = viewport.Height;
            safeArea = viewport.TitleSafeArea;
            foreach (Screen screen in new List<Screen>(screens.Values))
                screen.Initialize();
        }

        internal void LoadContent()
        {
            foreach (Screen screen in new List<Screen>(screens.Values))
                screen.LoadContent();
        }

        /// <summary>
        /// Puts the screen on top of the current screens.
        /// </summary>
        internal void Show(Screen screen)
        {
            current.Remove(screen);
            current.Add(screen);
        }

        /// <summary>
        /// Leaves from for to, only while from is Active, so the first of several requests in a
        /// frame wins. A pop-up covers from; a pop-up going back to the screen it covers makes
        /// that screen Active again; any other swap fades from out, with what it covers.
        /// </summary>
        public void SwapScreen(string from, string to)
        {
            Screen fromScreen = screens[from];
            Screen toScreen = screens[to];
            if (fromScreen.currentScreenState != ScreenState.Active)
                return;

            fromScreen.toScreen = toScreen;
            toScreen.fromScreen = fromScreen;
            if (toScreen == fromScreen.covering)
            {
                fromScreen.currentScreenState = ScreenState.TransitionOff;
                toScreen.currentScreenState = ScreenState.Active;
            }
            else if (toScreen.IsPopup)
            {
                toScreen.covering = fromScreen;
                fromScreen.currentScreenState = ScreenState.Paused;
                toScreen.CurrentScreenState = ScreenState.TransitionOn;
            }
            else
            {
                fromScreen.currentScreenState = ScreenState.TransitionOff;
                toScreen.CurrentScreenState = ScreenState.TransitionOn;
            }
            toScreen.SwappedHandler();
        }

        /// <summary>
        /// Swaps, and drops screen name from the game once it has left.
        /// </summary>
        public void SwapScreen(string from, string to, string name)
        {
            if (screens[from].currentScreenState != ScreenState.Active)
                return;
            dropping.Add(screens[name]);
            SwapScreen(from, to);
        }

        /// <summary>
        /// Swaps to a new instance of to's class, so that the screen starts afresh.
        /// </summary>
        public void SwapReplace(string from, string to)
        {
            if (screens[from].currentScreenState != ScreenState.Active)
                return;
            Screen screen = (Screen)Activator.CreateInstance(screens[to].GetType());
            AddScreen(to, screen);
            screen.Initialize();
            screen.LoadContent();
            SwapScreen(from, to);
        }

        internal void Update(GameTime gameTime)
        {
            foreach (Screen screen in current.ToArray())
            {
                if (screen.currentScreenState != ScreenState.Paused)
                    screen.Update(gameTime);
                if (screen.currentScreenState == ScreenState.TransitionOff && screen.transitionPosition <= 0)
                    Leave(screen);
            }
        }

        void Leave(Screen screen)
        {
            current.Remove(screen);
            // What a leaving screen covers goes with it, unless it went back to it.
            if (screen.toScreen != screen.covering)
                for (Screen covered = screen.covering; covered != null && covered.currentScreenState == ScreenState.Paused; covered = covered.covering)
                    current.Remove(covered);
            if (dropping.Remove(screen))
                screens.Remove(screen.myName);
        }

        internal void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            foreach (Screen screen in current.ToArray())
                screen.Draw(spriteBatch, primBatch);
        }
    }
}
