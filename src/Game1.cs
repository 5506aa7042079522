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
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        GameManager gameMan;
        GamerServicesComponent gameServ;

        #region Initialize
        /// <summary>
        /// since this is the main entry point of
        /// the game, we need to setup some starting
        /// information
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // 1280 by 720 matches the hard-coded centre (640, 360) and positions used by the
            // screens.
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            
            Content.RootDirectory = "Content";
            // GameManager is built before Initialize so that its static members exist when the
            // screens are registered.
            this.gameMan = new GameManager(this, this.Content, this.graphics);
            this.Components.Add(gameMan);
            this.gameServ = new GamerServicesComponent(this);
            this.Components.Add(gameServ);
        }

        /// <summary>
        /// initialize all the game objects we need before running
        /// </summary>
        protected override void Initialize()
        {
            // Screens look up this font by the key "Hobo", so the name must stay the same.
            GameManager.gameText.Add("Hobo", new Text("Hobo"));
            GameManager.audio.XACTProject("Audio", "BranoRex");

            // The screen names given here are the strings used in SwapScreen and SwapReplace
            // calls, such as "Exit", "Score" and "Flip"; renaming one breaks those swaps.
            GameManager.screens.AddScreen("Title", new TitleScreen());
            GameManager.screens.AddScreen("MainMenu", new MainMenu());
            GameManager.screens.AddScreen("Skating", new SkatingGame());
            GameManager.screens.AddScreen("Scene", new SceneGame());
            GameManager.screens.AddScreen("Sledding", new SleddingGame());
            GameManager.screens.AddScreen("Snowflake", new SnowflakeGame());
            GameManager.screens.AddScreen("Exit", new ExitConfirmation());
            GameManager.screens.AddScreen("Score", new ScoreScreen());
            GameManager.screens.AddScreen("FinalExit", new FinalExitConfirmation());
            GameManager.screens.AddScreen("Flip", new FlippingScreen());
            GameManager.screens.AddScreen("CompanyIntro", new CompanyIntroScreen());
            GameManager.screens.AddScreen("StartSled", new StartSledding());
            GameManager.screens.AddScreen("Purchase", new PurchaseScreen());
            GameManager.screens.AddScreen("SignIn", new SignInScreen());
            GameManager.screens.AddScreen("Credits", new CreditsScreen());

            // The screens are added before base.Initialize, which initializes the components.
            base.Initialize();
        }

        /// <summary>
        /// we should never need to load content in the main game class
        /// because all of the content should be loaded in the screen classes
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }
        #endregion

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }


        #region Draw
        /// <summary>
        /// no drawing in the base class game, only in the
        /// screen-specific classes
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }
        #endregion
    }
}
