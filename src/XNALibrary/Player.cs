using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// The pad that plays the game.
    /// </summary>
    public class Player
    {
        public PlayerIndex Index;
    }
}
