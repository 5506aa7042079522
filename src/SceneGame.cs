/*
 * Free-play scene builder. The player picks an entry from a scrolling film strip and then either
 * switches on a backdrop layer (mountains or falling snow) or takes a copy of a sprite that
 * follows the cursor. HandleInput runs inside Update; afterwards, placed graphics animate and the
 * held item (currGraphic) is moved to the cursor. While an item is held, A drops it into graphics,
 * B discards it, and the strip cannot scroll. With nothing held, A acts on strip.Selection, and Y
 * or B act on every placed item under the cursor. Draw paints layers back to front, so items
 * placed later cover earlier ones and the strip and cursor stay on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class SceneGame : Screen
    {
        Sprite back = new Sprite(@"Scene//background");
        Sprite cursor = new Sprite(@"Scene//cursor");

        //Scene Stuff
        Sprite snowMan = new Sprite(@"Scene//snowman");
        Sprite pond = new Sprite(@"Scene//pond");
        Sprite mountains = new Sprite(@"Scene//mountains");
        Sprite bear = new Sprite(@"Scene//bear stand", 1, 10, 190, 250, 10, 5f);
        Sprite house = new Sprite(@"Scene//house");
        Sprite tree = new Sprite(@"Scene//tree");
        Sprite owl = new Sprite(@"Scene//owl", 2, 10, 200, 168, 20, 10f);
        Sprite penguin = new Sprite(@"Scene//penguin jump", 1, 4, 50, 80, 4, 10f);
        Sprite igloo = new Sprite(@"Scene//igloo");
        Sprite cloud = new Sprite(@"Scene//cloud");
        Sprite snowFlakes = new Sprite(@"Scene//snowflakes");

        //HUD
        Sprite filmStripBack = new Sprite(@"Scene//film strip back");
        Sprite place = new Sprite(@"Scene//place");
        Sprite move = new Sprite(@"Scene//move");
        Sprite sky = new Sprite(@"Scene//sky");

        //Other
        Graphic currGraphic;
        /// <summary>
        /// Placed items in placement order, which is also their draw order.
        /// </summary>
        List<Graphic> graphics = new List<Graphic>();
        /// <summary>
        /// Layer switches that the code only ever sets to true, so once a layer is on it stays on
        /// for the life of this screen.
        /// </summary>
        bool mountain, flakes;
        Strip strip = new Strip();

        public SceneGame()
            : base()
        {
            currentScreenState = ScreenState.TransitionOn;
            this.transitionOffTime = TimeSpan.FromSeconds(1);
            this.transitionOnTime = TimeSpan.FromSeconds(1);

            // Start position of the snowfall image, which ScrollFlakes also resets it to.
            snowFlakes.Position = new Vector2(640, 360);
            bear.Scale = new Vector2(.5f);
            owl.Scale = new Vector2(.4f);
            house.Scale = new Vector2(0.9f);
            snowMan.Scale = new Vector2(0.9f);
            // The cursor starts at (640,360) and is later clamped to the safe area in HandleInput.
            cursor.Position = new Vector2(640, 360);
        }

        public override void SwappedHandler()
        {
            //coming back from the exit screen, the song is already playing so no need to do this
            if (fromScreen.myName != "Exit")
                GameManager.audio.PlaySong("Nothing Broken");

            base.SwappedHandler();
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            strip.LoadContent(GameManager.content);
            cursor.LoadContent(GameManager.content);

            //Scene Stuff
            snowMan.LoadContent(GameManager.content);
            pond.LoadContent(GameManager.content);
            mountains.LoadContent(GameManager.content);
            bear.LoadContent(GameManager.content);
            house.LoadContent(GameManager.content);
            tree.LoadContent(GameManager.content);
            owl.LoadContent(GameManager.content);
            penguin.LoadContent(GameManager.content);
            igloo.LoadContent(GameManager.content);
            cloud.LoadContent(GameManager.content);
            snowFlakes.LoadContent(GameManager.content);

            //HUD
            filmStripBack.LoadContent(GameManager.content);
            place.LoadContent(GameManager.content);
            sky.LoadContent(GameManager.content);
            move.LoadContent(GameManager.content);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            // The swap to "Exit" does not return early, so the rest of the input checks still run
            // in this update.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Start) || GameManager.input.KeyPressed(Keys.Back))
                GameManager.screens.SwapScreen(myName, "Exit");

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
            {
                // With nothing held, A uses the strip index: 0 and 1 switch on layers, and 2 to 10
                // create a held copy at the cursor. Any other index does nothing.
                if (currGraphic == null)
                {
                    switch (strip.Selection)
                    {
                        case 0:
                            if (!mountain)
                            {
                                mountain = true;
                            }
                            break;
                        case 1:
                            if (!flakes)
                            {
                                flakes = true;
                            }
                            break;
                        case 2:
                            // Each held item is a new Graphic built from Sprite.Copy of the
                            // template sprite, placed at the cursor's current position.
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(cloud));
                            break;
                        case 3:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(house));
                            break;
                        case 4:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(pond));
                            break;
                        case 5:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(tree));
                            break;
                        case 6:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(igloo));
                            break;
                        case 7:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(snowMan));
                            break;
                        case 8:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(bear));
                            break;
                        case 9:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(penguin));
                            break;
                        case 10:
                            currGraphic = new Graphic(cursor.Position, Sprite.Copy(owl));
                            break;
                    }
                }
                else
                {
                    // A second A press commits the held item at its last cursor-driven position
                    // and frees the cursor for picking again.
                    graphics.Add(currGraphic);
                    currGraphic = null;
                }
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Y) || GameManager.input.KeyPressed(Keys.Y))
            {
                // With nothing held, Y recolors every placed item whose box contains the cursor,
                // so overlapping items all change together.
                if (currGraphic != null)
                    currGraphic.ChangeColor();
                else
                    for (int i = 0; i < graphics.Count; i++)
                    {
                        if (graphics[i].CheckCollision(cursor.Position))
                        {
                            graphics[i].ChangeColor();
                        }
                    }
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) || GameManager.input.KeyPressed(Keys.B))
            {
                // B on a held item drops it without adding it to graphics.
                if (currGraphic != null)
                    currGraphic = null;
                else
                {
                    // Walking backward keeps RemoveAt from shifting items not yet checked. For
                    // example, if items 1 and 2 both contain the cursor, removing 2 first leaves 1
                    // at its index. Every overlapping item under the cursor is removed.
                    for (int i = graphics.Count - 1; i >= 0; i--)
                    {
                        if (graphics[i].CheckCollision(cursor.Position))
                        {
                            graphics.RemoveAt(i);
                        }
                    }
                }
            }

            // R and O are keyboard-only. Because Rotate sets an absolute angle, pressing R again
            // keeps the rotation at 90° instead of turning further.
            if (GameManager.input.KeyPressed(Keys.R))
            {
                if (currGraphic != null)
                    currGraphic.Rotate(MathHelper.ToRadians(90f));
            }

            if (GameManager.input.KeyPressed(Keys.O))
            {
                if (currGraphic != null)
                    currGraphic.ChangeDirection();
            }

            // The strip scrolls only when nothing is held, so the selection that produced the held
            // item stays fixed until the item is placed or discarded.
            if (currGraphic == null)
            {
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadDown) || GameManager.input.KeyPressed(Keys.Down))
                {
                    strip.ChangeSelection(Strip.SelectionDir.down);
                }
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadUp) || GameManager.input.KeyPressed(Keys.Up))
                {
                    strip.ChangeSelection(Strip.SelectionDir.up);
                }
            }

            // The thumbstick vector is scaled by 7 per update, so full deflection on one axis
            // moves the cursor 7 pixels per update.
            cursor.Position += GameManager.input.ThumbStickPosition(GameManager.player.Index, false) * 7;
            // The cursor is kept inside the screen manager's safe area on both axes.
            cursor.Position = Vector2.Clamp(cursor.Position, new Vector2(GameManager.screens.safeArea.Left, GameManager.screens.safeArea.Top), new Vector2(GameManager.screens.safeArea.Right, GameManager.screens.safeArea.Bottom));

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            ScrollFlakes(gameTime);

            // Updating placed graphics keeps their collision boxes current for the Y and B checks
            // in the next update.
            for (int i = 0; i < graphics.Count; i++)
            {
                graphics[i].Update(gameTime);
            }

            if (currGraphic != null)
            {
                if (strip.Selection == 0)
                    currGraphic.Update(gameTime, new Vector2(640, 200));
                else
                    currGraphic.Update(gameTime, cursor.Position);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Moves the snow image down 3 pixels per update. From y = 360 it passes 1080 on the 241st
        /// update (1083) and jumps back to 360.
        /// </summary>
        private void ScrollFlakes(GameTime gameTime)
        {
            snowFlakes.Position += new Vector2(0, 3);

            if (snowFlakes.Position.Y > 1080)
                snowFlakes.Position = new Vector2(640, 360);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // The sky is drawn first so that the mountains and the main background sit over it.
            sky.Draw(spriteBatch, new Vector2(640, 162), Color.White * transitionPosition);

            if (mountain)
                mountains.Draw(spriteBatch, new Vector2(640, 200), Color.White * transitionPosition);

            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);

            // The place and move prompts appear only while an item is held.
            if (currGraphic != null)
            {
                place.Draw(spriteBatch, new Vector2(514, 626), Color.White * transitionPosition);
                move.Draw(spriteBatch, new Vector2(322, 626), Color.White * transitionPosition);
            }

            for (int i = 0; i < graphics.Count; i++)
            {
                graphics[i].Draw(spriteBatch);
            }

            if (currGraphic != null)
            {
                currGraphic.Draw(spriteBatch);
            }

            if (flakes)
            {
                // A second copy drawn 720 pixels above the first fills the gap above it as the
                // image slides down, so the snowfall tiles vertically.
                snowFlakes.Draw(spriteBatch, snowFlakes.Position - new Vector2(0, 720), Color.White * transitionPosition);
                snowFlakes.Draw(spriteBatch, Color.White * transitionPosition);
            }

            filmStripBack.Draw(spriteBatch, new Vector2(194, 360), Color.White * transitionPosition);

            // The strip is tinted gray while an item is held, matching the fact that it cannot
            // scroll then.
            if (currGraphic == null)
                strip.Draw(spriteBatch, Color.White * transitionPosition);
            else
                strip.Draw(spriteBatch, Color.Gray * transitionPosition);

            // The cursor is drawn last so it stays above every layer.
            cursor.Draw(spriteBatch, Color.White * transitionPosition);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
