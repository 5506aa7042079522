using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Holds the game-wide services the screens reach through its statics, and runs the current
    /// screens: input and audio first, then the screens, drawn bottom to top.
    /// </summary>
    public class GameManager : DrawableGameComponent
    {
        public static Game game;
        public static ContentManager content;
        public static ScreenManager screens;
        public static InputManager input;
        public static AudioManager audio;
        public static Dictionary<string, Text> gameText;
        public static Player player;

        /// <summary>
        /// The batch the screens begin and end; Text draws into it.
        /// </summary>
        internal static SpriteBatch spriteBatch;
        PrimitiveBatch primBatch;

        public GameManager(Game game, ContentManager content, GraphicsDeviceManager graphics)
            : base(game)
        {
            GameManager.game = game;
            GameManager.content = content;
            screens = new ScreenManager(graphics);
            input = new InputManager();
            audio = new AudioManager();
            gameText = new Dictionary<string, Text>();
            player = new Player();
        }

        public override void Initialize()
        {
            screens.Initialize(GraphicsDevice.Viewport);
            // Calls LoadContent.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            primBatch = new PrimitiveBatch(GraphicsDevice);
            screens.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();
            audio.Update();
            screens.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            screens.Draw(spriteBatch, primBatch);
        }
    }
}
