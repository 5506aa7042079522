/*
 * Runs a two-minute catching game: the player slides a bowl along the bottom of the screen while
 * coloured flakes fall from random points across the safe area. Each Update counts down the timer,
 * aligns the back rim and the catch rectangle with the bowl, spawns and moves the flakes, and
 * polls input. When the timer reaches zero play stops and the screen swaps to "Score". A flake
 * scores by its asset name when its position lands inside the catch rectangle, and it is dropped
 * once it falls past Y 750.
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
    public class SnowflakeGame : XNALibrary.Screen
    {
        Sprite background = new Sprite("Snowflake//background");
        Sprite bowl = new Sprite("Snowflake//hands and bowl");
        Sprite bowlBack = new Sprite("Snowflake//top of bowl");
        Sprite back = new Sprite("Sledding//back to menu");
        List<Sprite> snowFlakes = new List<Sprite>();
        Random rand = new Random();
        /// <summary>
        /// The catch zone is 170 by 70; Update recomputes its location from the bowl each frame, so
        /// this starting location matters only before the first update.
        /// </summary>
        Rectangle catchRect = new Rectangle(0, -50, 170, 70);
        int score = 0;
        bool gameWon = false;
        /// <summary>
        /// timeTilNextFlake starts at zero, so the first flake appears on the first update.
        /// </summary>
        TimeSpan timer = TimeSpan.FromSeconds(120), timeTilNextFlake;
        
        public SnowflakeGame()
        {
            this.bowl.Position = new Vector2(640, 620);
            this.transitionOffTime = TimeSpan.FromSeconds(1.0);
            this.transitionOnTime = TimeSpan.FromSeconds(1.0);
        }
        public override void SwappedHandler()
        {
            // The song starts on every arrival except a return from the Exit confirmation.
            if (fromScreen.myName != "Exit")
                GameManager.audio.PlaySong("Dreamy Flashback");
            base.SwappedHandler();
        }

        #region LoadContent
        public override void LoadContent()
        {
            this.background.LoadContent(GameManager.content);
            this.back.LoadContent(GameManager.content);
            this.bowl.LoadContent(GameManager.content);
            this.bowl.Scale = new Vector2(.7f);
            this.bowlBack.LoadContent(GameManager.content);
            this.bowlBack.Scale = new Vector2(.7f);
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
                    GameManager.screens.SwapScreen(this.myName, "Exit");

                if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadLeft) ||
                    GameManager.input.IsHoldingKey(Keys.Left) ||
                    GameManager.input.ThumbStickPositionX(GameManager.player.Index) < -.5f)
                    bowl.Position -= new Vector2(7, 0);
                if (GameManager.input.IsButtonDown(GameManager.player.Index, Buttons.DPadRight) ||
                    GameManager.input.IsHoldingKey(Keys.Right) ||
                    GameManager.input.ThumbStickPositionX(GameManager.player.Index) > .5f)
                    bowl.Position += new Vector2(7, 0);

                // The bowl moves only along X, between 187 and 1087, at a fixed Y of 620.
                bowl.Position = Vector2.Clamp(bowl.Position, new Vector2(187, 620), new Vector2(1087, 620));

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
            timer -= gameTime.ElapsedGameTime;
            // Once the timer drops below zero it is clamped, so the display reads 00:00, and
            // gameWon ends play.
            if (timer < TimeSpan.Zero)
            {
                timer = TimeSpan.Zero;
                gameWon = true;
            }

            if (!gameWon)
            {
                // The back rim sits 105 pixels above the bowl; the catch rectangle sits 80 pixels
                // right of the bowl's top-left corner, taken as Position minus Origin.
                bowlBack.Position = bowl.Position - new Vector2(0, 105);
                catchRect.Location = new Point((int)bowl.Position.X - (int)bowl.Origin.X + 80, (int)bowl.Position.Y - (int)bowl.Origin.Y);

                ManageFlakes(gameTime);


                // Input is polled only while play continues, so the bowl stops moving once time
                // runs out.
                this.HandleInput();
            }
            else
            {
                if(currentScreenState == ScreenState.Active)
                    GameManager.screens.SwapScreen(myName, "Score");
            }
            base.Update(gameTime);
        }

        void ManageFlakes(GameTime gameTime)
        {
            timeTilNextFlake -= gameTime.ElapsedGameTime;
            if (timeTilNextFlake <= TimeSpan.Zero)
            {
                AddSnowFlake();

                // The next gap is rand.Next(100, 200) / 100.0, from 1.00 to 1.99 s; for example,
                // 137 gives 1.37 s.
                timeTilNextFlake = TimeSpan.FromSeconds(rand.Next(100, 200) / 100.0);
            }
            DropFlake(gameTime);
        }

        void CatchFlakes(int index)
        {
            if (snowFlakes.Count <= 0)
                return;
            // A flake counts as caught when its position point, not its whole sprite, lies inside
            // the rectangle. Points by colour: red 1, blue 2, green 3, white 4.
            if (catchRect.Contains(new Point((int)snowFlakes[index].Position.X, (int)snowFlakes[index].Position.Y)))
            {
                if (snowFlakes[index].AssetName == "Snowflake//red")
                    score++;
                if (snowFlakes[index].AssetName == "Snowflake//blue")
                    score += 2;
                if (snowFlakes[index].AssetName == "Snowflake//green")
                    score += 3;
                if (snowFlakes[index].AssetName == "Snowflake//white")
                    score += 4;

                snowFlakes.RemoveAt(index);
                GameManager.audio.PlaySound("Magic Wand");
            }
        }

        void DropFlake(GameTime gameTime)
        {
            for (int i = 0; i < snowFlakes.Count; ++i)
            {
                // Flakes fall 5 pixels per update, so a flake starting at Y -10 passes 750 after
                // 153 updates; the removal check runs before the catch check on the same index.
                snowFlakes[i].Position += new Vector2(0, 5);
                RemoveFlake(i);
                CatchFlakes(i);
            }
        }

        void RemoveFlake(int index)
        {
            if (snowFlakes.Count <= 0)
                return;
            // 750 is below the 720-pixel back buffer, so flakes are removed only after they leave
            // the screen.
            if (snowFlakes[index].Position.Y > 750)
                snowFlakes.RemoveAt(index);
        }

        void AddSnowFlake()
        {
            // A roll of 0 to 99 always hits one branch: red 50%, blue 20%, green 20%, white 10%,
            // so a flake is worth 1.9 points on average.
            int rnd = rand.Next(100);
            Sprite flake = null;
            if(rnd < 50)
                flake = new Sprite("Snowflake//red");
            if (rnd >= 50 && rnd < 70)
                flake = new Sprite("Snowflake//blue");
            if (rnd >= 70 && rnd < 90)
                flake = new Sprite("Snowflake//green");
            if (rnd >= 90 && rnd < 100)
                flake = new Sprite("Snowflake//white");

            flake.LoadContent(GameManager.content);

            // Random.Next excludes its upper bound, so X runs from safeArea.Left to one less than
            // Right; Y -10 starts the flake just above the screen.
            flake.Position = new Vector2(rand.Next(GameManager.screens.safeArea.Left, GameManager.screens.safeArea.Right), -10);
            snowFlakes.Add(flake);
        }

        #region Draw
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            // The default Begin draws in call order, so the back rim is drawn first, flakes pass
            // over it, and the bowl front covers them.
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            bowlBack.Draw(spriteBatch, Color.White * transitionPosition);
            for (int i = 0; i < snowFlakes.Count; ++i)
            {
                snowFlakes[i].Draw(spriteBatch, Color.White * transitionPosition);
            }

            bowl.Draw(spriteBatch, Color.White * transitionPosition);

            GameManager.gameText["Hobo"].Draw("Time: ", new Vector2(1075, 570), Color.Black * transitionPosition, 0f, Text.Justification.Left);
            // Shows the remaining time as MM:SS; for example, 95 s left reads 01:35.
            GameManager.gameText["Hobo"].Draw(String.Format("{0:D2}:{1:D2}", timer.Minutes, timer.Seconds), new Vector2(1100, 570), Color.Black * transitionPosition, 0f, Text.Justification.Center);
            GameManager.gameText["Hobo"].Draw("Score: ", new Vector2(1075, 610), Color.Black * transitionPosition, 0f, Text.Justification.Left);
            GameManager.gameText["Hobo"].Draw(score.ToString(), new Vector2(1100, 610), Color.Black * transitionPosition, 0f, Text.Justification.Center);

            this.back.Draw(spriteBatch, new Vector2(230, 610), Color.White * transitionPosition);
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
        #endregion
    }
}
