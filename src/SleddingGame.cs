/*
 * Runs a timed sledding run seen from behind the sled. The player steers left and right while nine
 * embankment rings cycle to suggest forward motion, and rocks in three lanes grow and slide
 * outward from the vanishing point at (640, 360). Each Update counts down the 90-second gameTimer,
 * polls input itself, scales the rings, moves the rocks and tests each against the sled; a hit
 * plays a sound, swaps this screen for "Flip" and starts that rock's splash. When time runs out no
 * more rocks spawn and a House appears, and four seconds later stopSledding freezes all scenery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace BranoRex
{
    public class SleddingGame : XNALibrary.Screen
    {
        /// <summary>
        /// Filled in LoadContent with nine copies; each entry ends up half the scale of the next,
        /// so the last entry is the nearest and largest ring.
        /// </summary>
        List<Sprite> embankments = new List<Sprite>();
        Sprite embankmentTexture = new Sprite("Sledding//enbankments");
        Sprite horizon = new Sprite("Sledding//path");
        Sprite sky = new Sprite("Sledding//sky");
        Sprite sled = new Sprite("Sledding//sled fps");
        Sprite back = new Sprite("Sledding//back to menu");
        Camera2D cam = new Camera2D(new Vector2(640, 360), 1, 0);

        List<Rock> rocks = new List<Rock>();
        Random rand = new Random();
        /// <summary>
        /// timesUp is set when gameTimer reaches zero; stopSledding follows once gmaTimer has also
        /// run out, and it halts ring, rock and house motion.
        /// </summary>
        bool timesUp = false, stopSledding = false;
        /// <summary>
        /// timeTilNextRock starts at zero, so the first Update spawns a rock at once.
        /// </summary>
        TimeSpan gameTimer = TimeSpan.FromSeconds(90), gmaTimer = TimeSpan.FromSeconds(4), timeTilNextRock;
        /// <summary>
        /// Stays null until time runs out, and Update and Draw test for that null.
        /// </summary>
        House gmasHouse = null;

        public SleddingGame()
        {
            this.horizon.Scale = new Vector2(.5f);
            this.horizon.Position = new Vector2(640, 400);
            this.sky.Scale = new Vector2(.5f);
            this.sled.Scale = new Vector2(.7f);
            this.sled.Position = new Vector2(640, 600);
            this.transitionOffTime = TimeSpan.FromSeconds(1.0);
            this.transitionOnTime = TimeSpan.FromSeconds(1.0);
        }
        public override void SwappedHandler()
        {
            base.SwappedHandler();
        }

        #region LoadContent
        public override void LoadContent()
        {
            this.embankmentTexture.LoadContent(GameManager.content);
            this.horizon.LoadContent(GameManager.content);
            this.sky.LoadContent(GameManager.content);
            this.sled.LoadContent(GameManager.content);
            this.back.LoadContent(GameManager.content);
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            embankments.Add(Sprite.Copy(embankmentTexture));
            // Seeds the chain: the last copy starts at scale 1, and later ScaleEmbankments passes
            // carry it down the list by halving, toward 0.5, 0.25 and so on to 1/256 at index 0.
            embankments[8].Scale = Vector2.One;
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
                //check if the player wants to exit the game
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) ||
                    GameManager.input.KeyPressed(Keys.Back))
                {
                    // Rumble is cut as the screen swaps, so the controller does not keep vibrating
                    // under the confirmation.
                    GameManager.screens.SwapScreen(this.myName, "Exit");
                    GamePad.SetVibration(GameManager.player.Index, 0, 0);
                }

                // The D-pad, the arrow keys or a thumbstick past half deflection each move the
                // sled 7 pixels per update; holding both directions cancels out.
                if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadLeft) ||
                    GameManager.input.IsHoldingKey(Keys.Left) ||
                    GameManager.input.ThumbStickPositionX(GameManager.player.Index) < -.5f)
                    sled.Position -= new Vector2(7, 0);
                if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadRight) ||
                    GameManager.input.IsHoldingKey(Keys.Right) ||
                    GameManager.input.ThumbStickPositionX(GameManager.player.Index) > .5f)
                    sled.Position += new Vector2(7, 0);

                // Keeps the sled's X between 187 and 1087, the 900-pixel span that the tilt below
                // is scaled against.
                sled.Position = Vector2.Clamp(sled.Position, new Vector2(187, 600), new Vector2(1087, 550));

                // Maps X onto 0..1 and lerps the rotation from 0.3 to -0.3: X = 187 gives 0.3, X =
                // 637 gives 0 and X = 1087 gives -0.3.
                float angle = (sled.Position.X - 187) / 900;
                sled.Rotation = MathHelper.Lerp(.3f, -.3f, angle);

                // Outside X 300 to 700 only the left motor runs, at half strength; inside that
                // band both motors run at full, so X = 640 gives full rumble.
                if (sled.Position.X < 300 || sled.Position.X > 700)
                    GamePad.SetVibration(GameManager.player.Index, .5f, .0f);
                else
                    GamePad.SetVibration(GameManager.player.Index, 1f, 1f);
                // Checked after the lane rumble, so once time is up vibration is forced off on
                // every frame.
                if(timesUp)
                    GamePad.SetVibration(GameManager.player.Index, 0, 0);

                base.HandleInput();
            }
            else
                GamePad.SetVibration(GameManager.player.Index, 0, 0);
        }
        #endregion

        /// <summary>
        /// Picks a lane of 0, 1 or 2, which Rock casts to left, middle or right, and loads the
        /// rock's textures before the rock joins the list.
        /// </summary>
        void AddRock()
        {
            int rnd = rand.Next(3);
            Rock rock = new Rock(rnd);
            rock.LoadContent(GameManager.content);
            rocks.Add(rock);
        }
        
        /// <summary>
        /// Update any screen-specific game objects in here
        /// NOTE: self-contained game objects (like the particle
        /// system) can be called in self-contained classes
        /// </summary>
        /// <param name="gameTime">the gametiming mechanism</param>
        public override void Update(GameTime gameTime)
        {
            gameTimer -= gameTime.ElapsedGameTime;

            // gmaTimer only runs after timesUp, which gives four seconds of sledding toward the
            // house before everything freezes.
            if (timesUp)
            {
                gmaTimer -= gameTime.ElapsedGameTime;
                if (gmaTimer <= TimeSpan.Zero)
                {
                    gmaTimer = TimeSpan.Zero;
                    stopSledding = true;
                    GamePad.SetVibration(GameManager.player.Index, 0, 0);
                }
            }
            if (gameTimer <= TimeSpan.Zero)
            {
                timesUp = true;
                gameTimer = TimeSpan.Zero;
                // The guard makes sure the house is built and loaded once, not on every frame
                // after time is up.
                if (gmasHouse == null)
                {
                    gmasHouse = new House();
                    gmasHouse.LoadContent(GameManager.content);
                }
            }

            this.HandleInput();
            cam.UpdateCamera(gameTime);

            if (!stopSledding)
                ScaleEmbankments(gameTime);

            // Rocks stay in the list once added; after stopSledding they stop moving but are still
            // tested against the sled.
            for (int i = 0; i < rocks.Count; ++i)
            {
                if(!stopSledding)
                    rocks[i].Update(gameTime);

                // A hit needs the rock within 80 pixels of the sled and lower on screen than the
                // sled. A middle-lane rock reaches the sled's starting Y of 600 at a scale of
                // about 0.25 (see Rock.Update).
                Vector2 distance = rocks[i].Position - sled.Position;
                if(distance.Length() < 80 && currentScreenState == ScreenState.Active)
                    if (rocks[i].Position.Y > sled.Position.Y)
                    {
                        GameManager.audio.PlaySound("Long Blast");
                        GameManager.screens.SwapReplace(myName, "Flip");
                        rocks[i].Play();
                    }
            }

            if (gmasHouse != null)
                if (!stopSledding)
                    gmasHouse.Update(gameTime);

            // After each spawn the gap is rand.Next(5), a whole number of seconds from 0 to 4; a
            // gap of 0 lets another rock appear on the next update.
            timeTilNextRock -= gameTime.ElapsedGameTime;
            if (timeTilNextRock < TimeSpan.Zero && !timesUp)
            {
                AddRock();

                timeTilNextRock = TimeSpan.FromSeconds(rand.Next(5));
            }

            // Lowers the horizon as time runs out: pitch goes from 30/120 = 0.25 with 90 s left to
            // 1 at 0 s, which moves the horizon from Y 412.5 to 450.
            float pitch = (120 - (float)gameTimer.TotalSeconds) / 120;
            horizon.Position = new Vector2(640, MathHelper.Lerp(400, 450, pitch));

            base.Update(gameTime);
        }

        /// <summary>
        /// Each entry except the last takes half of the next entry's scale as it stood before this
        /// pass, so the rings shrink geometrically toward the front of the list.
        /// </summary>
        void ScaleEmbankments(GameTime gameTime)
        {
            for (int i = 0; i < embankments.Count; ++i)
            {
                if (i != embankments.Count - 1)
                    embankments[i].Scale = embankments[i + 1].Scale / 2;
                else
                {
                    // The nearest ring grows by 2% per update; starting from about 1.5 it passes 3
                    // after 35 updates, since 1.02^35 ≈ 2.0.
                    embankments[i].Scale += new Vector2(.02f) * embankments[i].Scale;

                    // Past scale 3 the ring moves to index 0, where the next halving passes shrink
                    // it, and the old second-to-last ring, at about half its size, becomes the
                    // nearest; this recycling makes the tunnel appear to move. After timesUp the
                    // recycling stops, so the last ring just keeps growing.
                    if (embankments[i].Scale.X > 3f && !timesUp)
                    {
                        Sprite temp = embankments[i];
                        embankments.RemoveAt(i);
                        embankments.Insert(0, temp);
                    }
                }
            }

        }

        #region Draw
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            // Uses BackToFront sorting with the camera's view matrix; every colour is multiplied
            // by transitionPosition, so the scene fades with the screen transition.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, cam.View);
            {
                sky.Draw(spriteBatch, new Vector2(640, 200), Color.White * transitionPosition);
                horizon.Draw(spriteBatch, Color.White * transitionPosition);
                if(gmasHouse != null)
                    gmasHouse.Draw(spriteBatch, Color.White * transitionPosition);
                // Walks from the last, largest ring toward the front of the list and draws each
                // ring centred on screen.
                for (int i = embankments.Count - 1; i > 0; --i)
                    embankments[i].Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
                for (int i = 0; i < rocks.Count; ++i)
                    rocks[i].Draw(spriteBatch, Color.White * transitionPosition);

                sled.Draw(spriteBatch, Color.White * transitionPosition);
            }
            this.back.Draw(spriteBatch, new Vector2(1020, 610), Color.White * transitionPosition);
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }

    /// <summary>
    /// A rock in one lane that seems to approach by growing from scale 0.01 while sliding from the
    /// vanishing point toward an off-screen target, with a splash sprite played when the sled hits
    /// it.
    /// </summary>
    public class Rock
    {
        public enum RockState
        {
            left, middle, right
        }
        
        RockState myState;
        Sprite texture;
        public Vector2 Position { get { return texture.Position; } }
        TimeSpan life;
        Random rand = new Random();
        Sprite splash = new Sprite("Sledding//explosion", 1, 7, 30, 30, 7, 40f);
        
        public Rock(int state)
        {
            this.myState = (RockState)state;
            splash.Play(0);
            // The texture is picked at random, independently of the lane.
            int s = rand.Next(3);
            if (s == 0)
                texture = new Sprite("Sledding//rock 1");
            if(s == 1)
                texture = new Sprite("Sledding//rock 2");
            if(s == 2)
                texture = new Sprite("Sledding//rock 3");
        }

        public void LoadContent(ContentManager content)
        {
            splash.LoadContent(content);
            // Starts tiny so the rock first appears at the vanishing point.
            texture.Scale = new Vector2(.01f);
            texture.LoadContent(content);
        }
        
        public void Update(GameTime gameTime)
        {
            life += gameTime.ElapsedGameTime;

            // Each update multiplies the scale by a fixed factor (1.01777 on the left, 1.02
            // otherwise) and places the rock along the line from (640, 360) at an amount of
            // Scale.Length() / 2, about 0.707 × scale. In the middle lane, scale 0.253 gives an
            // amount of 0.179 and Y ≈ 360 + 1340 × 0.179 ≈ 600. Vector2.Lerp is not clamped, so
            // the rock keeps moving past its target.
            if (myState == RockState.left)
            {
                texture.Scale += new Vector2(.01777f) * texture.Scale;
                texture.Position = Vector2.Lerp(new Vector2(640, 360), new Vector2(-650, 1300), texture.Scale.Length() / 2);
            }
            if (myState == RockState.middle)
            {
                texture.Scale += new Vector2(.02f) * texture.Scale;
                texture.Position = Vector2.Lerp(new Vector2(640, 360), new Vector2(640, 1700), texture.Scale.Length() / 2);
            }
            if (myState == RockState.right)
            {
                texture.Scale += new Vector2(.02f) * texture.Scale;
                texture.Position = Vector2.Lerp(new Vector2(640, 360), new Vector2(1930, 1300), texture.Scale.Length() / 2);
            }

            splash.Update(gameTime);
        }

        public bool CheckCollision(Rectangle rect)
        {
            // Returns true only when the rock's rectangle fully contains rect, not when the two
            // merely overlap.
            if (texture.SpriteRect.Contains(rect))
                return true;
            return false;
        }

        public void Play()
        {
            splash.Play(1);
        }
        public void Draw(SpriteBatch batch, Color color)
        {
            // The rock is drawn at twice its tracked scale; the splash is drawn at 30 times that
            // scale, and only once its LoopNumber is above zero.
            texture.Draw(batch, texture.Position, texture.Scale * 2, color);
            if(splash.LoopNumber>0)
                splash.Draw(batch, texture.Position, texture.Scale * 30, color);
        }
    }

    public class House
    {
        Sprite texture;
        TimeSpan life;

        public House()
        {
            texture = new Sprite("Sledding//house");
        }

        public void LoadContent(ContentManager content)
        {
            texture.Scale = new Vector2(.01f);
            texture.LoadContent(content);
        }

        public void Update(GameTime gameTime)
        {
            life += gameTime.ElapsedGameTime;

            // Position is taken from the scale before the clamp holds it at 1. At the clamp the
            // next frame's 1.02 gives an amount of about 0.721, so the house settles near Y 240 +
            // 60 × 0.721 ≈ 283.
            texture.Scale += new Vector2(.02f) * texture.Scale;
            texture.Position = Vector2.Lerp(new Vector2(640, 240), new Vector2(640, 300), texture.Scale.Length() / 2);
            texture.Scale = Vector2.Clamp(texture.Scale, Vector2.Zero, new Vector2(1));
        }
        public void Draw(SpriteBatch batch, Color color)
        {
            texture.Draw(batch, color);
        }
    }
}
