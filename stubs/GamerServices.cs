// Stand-in for XNA's GamerServices: the Xbox LIVE sign-in and marketplace service, which MonoGame
// does not have. There is no store and no sign-in here: the game answers as a trial that nobody
// has paid for, and the marketplace and sign-in guides refuse to open.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static bool simulateTrialMode = true;

        /// <summary>
        /// XNA's own switch for trying the trial; nothing in the game sets it, only a test.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("No gamer profile is signed in on " + player + ".");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            throw new InvalidOperationException("There is no sign-in service here.");
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
