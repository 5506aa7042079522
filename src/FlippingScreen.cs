/*
 * Plays a short cutscene in which an animated sprite tumbles along a fixed path of waypoints, then
 * comes to rest while two messages fade in one after the other. Each Update moves the sprite
 * toward wayPoint[currPoint] and advances currPoint on arrival. Once the last waypoint is reached,
 * the animation is frozen on frame 0 and okayAlpha ramps up; aAlpha starts only after okayAlpha is
 * full. Pressing A while Active replaces this screen with "Sledding", whether or not the tumble
 * has finished.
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
    public class FlippingScreen : Screen
    {
        Sprite back = new Sprite(@"Sledding//Flip//falling background");
        Sprite boy = new Sprite(@"Sledding//Flip//tumbling boy", 3, 8, 60, 54, 24, 24.5f);

        /// <summary>
        /// Waypoints are visited strictly in list order, and currPoint indexes the one the sprite
        /// is heading for.
        /// </summary>
        List<Vector2> wayPoint = new List<Vector2>();
        int currPoint = 0;

        Sprite okay = new Sprite(@"Sledding//Flip//Im ok");
        Sprite pressA = new Sprite(@"Sledding//Flip//press a");

        float okayAlpha, aAlpha;

        bool stand;

        public FlippingScreen()
            : base()
        {
            currentScreenState = ScreenState.TransitionOn;

            this.transitionOffTime = TimeSpan.FromSeconds(1);
            this.transitionOnTime = TimeSpan.FromSeconds(1);

            // Every waypoint is shifted up by 54 pixels, so the first leg lifts the sprite 54
            // pixels straight up from (474,364) to (474,310) before the path turns right and down.
            boy.Position = new Vector2(474, 364);
            wayPoint.Add(new Vector2(474, 364) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(506, 380) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(531, 393) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(558, 406) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(591, 420) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(627, 430) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(663, 437) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(704, 446) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(741, 458) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(744, 471) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(803, 482) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(831, 492) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(862, 503) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(897, 514) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(934, 522) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(971, 532) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(1007, 541) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(1045, 546) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(1076, 546) - new Vector2(0, 54));
            wayPoint.Add(new Vector2(1116, 546) - new Vector2(0, 54));
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            boy.LoadContent(GameManager.content);

            okay.LoadContent(GameManager.content);
            pressA.LoadContent(GameManager.content);

            okay.Position = new Vector2(1000, 280);
            pressA.Position = new Vector2(675, 140);

            this.transitionOffTime = TimeSpan.FromSeconds(1);
            this.transitionOnTime = TimeSpan.FromSeconds(1);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.KeyPressed(Keys.A))
                GameManager.screens.SwapReplace(myName, "Sledding");

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            boy.Update(gameTime);

            // The arrival test is repeated after the move, so a step that lands on a waypoint
            // advances currPoint in the same update instead of the next one.
            if (!Movement.IsAtTarget(boy.Position, wayPoint[currPoint], 4))
                boy.Position = Movement.MoveTarget(boy.Position, wayPoint[currPoint], 4);

            if (Movement.IsAtTarget(boy.Position, wayPoint[currPoint], 4))
            {
                // At the last waypoint currPoint stops growing, so this else branch runs on every
                // later update and keeps the ramps going.
                if (currPoint < wayPoint.Count - 1)
                    currPoint++;
                else
                {
                    stand = true;
                    boy.FPS = 0;
                    boy.CurrFrame = 0;
                    // The message fades in by 0.03 per update, so it reaches 1 after 34 updates
                    // (0.03 × 34 = 1.02, clamped to 1).
                    okayAlpha += 0.03f;
                    okayAlpha = MathHelper.Clamp(okayAlpha, 0f, 1f);

                    // The exact comparison works because Clamp returns exactly 1f once the sum
                    // passes it. The second message then takes 100 updates at 0.01 each.
                    if (okayAlpha == 1f)
                    {
                        aAlpha += 0.01f;
                        aAlpha = MathHelper.Clamp(aAlpha, 0f, 1f);
                    }
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            back.Draw(spriteBatch, new Vector2(640, 360), Color.White * transitionPosition);
            boy.Draw(spriteBatch, Color.White * transitionPosition);
            // The message alphas are not multiplied by transitionPosition, so the messages do not
            // follow the screen's fade.
            okay.Draw(spriteBatch, Color.White * okayAlpha);
            pressA.Draw(spriteBatch, Color.White * aAlpha);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
