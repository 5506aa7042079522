/*
 * Checks the small rules the jobs rest on. Four tests build a strip, a graphic, a sprite sheet and
 * movement steps directly and check their cycles, loop counts and clamps. The last three drive the
 * running game with GameRun scripts. They cover screen swapping and fresh screens, press versus
 * hold on keys and buttons, and the score for each flake colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;
using static BranoRex.Tests.GameRun;

namespace BranoRex.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Selections run 0 to 10 and wrap: up from 0 gives 10, down from 10 gives 0.
        /// </summary>
        [Fact]
        public void StripWrapsBothWays()
        {
            Strip strip = new Strip();
            strip.ChangeSelection(Strip.SelectionDir.up);
            Assert.Equal(10, strip.Selection);
            strip.ChangeSelection(Strip.SelectionDir.down);
            Assert.Equal(0, strip.Selection);
            strip.ChangeSelection(Strip.SelectionDir.down);
            Assert.Equal(1, strip.Selection);
        }

        /// <summary>
        /// The colour index cycles through 8 values, 1 to 7 and back to 0 on the eighth call. Flips
        /// go horizontal, vertical, then none.
        /// </summary>
        [Fact]
        public void GraphicCyclesEightColoursAndThreeFlips()
        {
            Sprite sprite = new Sprite("Scene//tree");
            Graphic graphic = new Graphic(new Vector2(100, 100), sprite);
            for (int i = 1; i <= 8; i++)
            {
                graphic.ChangeColor();
                Assert.Equal(i % 8, Field<int>(graphic, "color"));
            }
            SpriteEffects[] flips = { SpriteEffects.FlipHorizontally, SpriteEffects.FlipVertically, SpriteEffects.None };
            foreach (SpriteEffects flip in flips)
            {
                graphic.ChangeDirection();
                Assert.Equal(flip, sprite.Effect);
            }
        }

        /// <summary>
        /// A sheet of 4 frames at 10 per second loops with no end by default. Play(n) restarts at
        /// frame 0 and counts loops down, then holds the last frame.
        /// </summary>
        [Fact]
        public void SpriteLoopsForEverUntilPlayCountsItsLoopsDown()
        {
            Sprite sheet = new Sprite("sheet", 1, 4, 10, 10, 4, 10f);
            GameTime tenth = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(.1));
            for (int i = 1; i <= 5; i++)
                sheet.Update(tenth);
            // Five tenth-second steps advance five frames. Past the fourth the sheet wraps,
            // 0,1,2,3,0,1, landing on 1. LoopNumber stays negative while looping endlessly.
            Assert.Equal(1, sheet.CurrFrame);
            Assert.True(sheet.LoopNumber < 0);

            sheet.Play(2);
            Assert.Equal(0, sheet.CurrFrame);
            for (int i = 1; i <= 4; i++)
                sheet.Update(tenth);
            // Four steps after Play(2) finish one loop: 1 loop left and back at frame 0.
            Assert.Equal(1, sheet.LoopNumber);
            Assert.Equal(0, sheet.CurrFrame);
            for (int i = 1; i <= 6; i++)
                sheet.Update(tenth);
            Assert.Equal(0, sheet.LoopNumber);
            // Four of these six steps finish the second loop. The last two leave it held on frame
            // 3 with 0 loops left instead of wrapping.
            Assert.Equal(3, sheet.CurrFrame);

            sheet.Play(1);
            sheet.FPS = 0;
            // With FPS at 0 an update advances nothing, so the frame and loop count from Play(1)
            // stay as set.
            sheet.Update(tenth);
            Assert.Equal(0, sheet.CurrFrame);
            Assert.Equal(1, sheet.LoopNumber);
        }

        /// <summary>
        /// MoveTarget steps at most the given distance toward the target and clamps on arrival.
        /// From 8 a step of 4 would reach 12, so it stops at 10. IsAtTarget counts 3 away as
        /// arrived with step 4, but not 5 away.
        /// </summary>
        [Fact]
        public void MovementStepsTowardTheTargetWithoutPassingIt()
        {
            Vector2 target = new Vector2(10, 0);
            Assert.Equal(new Vector2(4, 0), Movement.MoveTarget(Vector2.Zero, target, 4));
            Assert.Equal(target, Movement.MoveTarget(new Vector2(8, 0), target, 4));
            Assert.True(Movement.IsAtTarget(new Vector2(7, 0), target, 4));
            Assert.False(Movement.IsAtTarget(new Vector2(5, 0), target, 4));
        }

        /// <summary>
        /// SwapScreen between two screens that are not shown changes nothing. Leaving Scene and
        /// coming back builds a new one with no graphics and selection 0.
        /// </summary>
        [Fact]
        public void ScreenManagerIgnoresInactiveScreensAndReplacesOnSwapReplace()
        {
            Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                Screen menu = Top;
                // Neither Credits nor Title is active while the menu is on top, so the menu stays
                // active and Title is not added.
                GameManager.screens.SwapScreen("Credits", "Title");
                foreach (object f in Frames(2)) yield return f;
                Assert.Same(menu, Top);
                Assert.Equal(ScreenState.Active, menu.currentScreenState);
                Assert.DoesNotContain(Named("Title"), Current);

                foreach (object f in Tap('y')) yield return f;
                foreach (object f in Reach("Scene")) yield return f;
                Screen scene = Top;
                // Down twice and 'a' twice picks and places one cloud, so the old scene has one
                // graphic before it is left.
                foreach (object f in Tap(GameRun.Down)) yield return f;
                foreach (object f in Tap(GameRun.Down)) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Tap('a')) yield return f;
                Assert.Single(Field<IList>(scene, "graphics"));
                foreach (object f in Tap(GameRun.Backspace)) yield return f;
                foreach (object f in Reach("Exit")) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("MainMenu")) yield return f;
                foreach (object f in Tap('y')) yield return f;
                foreach (object f in Reach("Scene")) yield return f;
                // The re-entered Scene is a new object, and Named resolves to it, not to the old
                // one.
                Assert.NotSame(scene, Top);
                Assert.Same(Top, Named("Scene"));
                Assert.Empty(Field<IList>(Top, "graphics"));
                Assert.Equal(0, Field<Strip>(Top, "strip").Selection);
                Assert.DoesNotContain(scene, Current);
            }
        }

        /// <summary>
        /// A key or button counts as pressed only on its first frame down and as held after that.
        /// The stick reading matches through both accessors.
        /// </summary>
        [Fact]
        public void InputTellsAPressFromAHoldAndTurnsTheStickToTheScreen()
        {
            Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in Reach("Title")) yield return f;
                Key(GameRun.Left, true);
                foreach (object f in Until(() => GameManager.input.IsKeyDown(Keys.Left))) yield return f;
                Assert.True(GameManager.input.KeyPressed(Keys.Left));
                Assert.False(GameManager.input.IsHoldingKey(Keys.Left));
                // One more frame turns the press into a hold.
                yield return null;
                Assert.False(GameManager.input.KeyPressed(Keys.Left));
                Assert.True(GameManager.input.IsHoldingKey(Keys.Left));
                Key(GameRun.Left, false);

                // Full stick on axis 1 must read above 0.5 through both the Y accessor and the
                // vector one.
                r.Axis(1, 32767);
                foreach (object f in Until(() => GameManager.input.ThumbStickPositionY(PlayerIndex.One) > .5f)) yield return f;
                Assert.True(GameManager.input.ThumbStickPosition(PlayerIndex.One, false).Y > .5f);
                r.Button(GameRun.A, true);
                foreach (object f in Until(() => GameManager.input.IsButtonDown(PlayerIndex.One, Buttons.A))) yield return f;
                Assert.True(GameManager.input.ButtonPressed(PlayerIndex.One, Buttons.A));
                yield return null;
                Assert.False(GameManager.input.ButtonPressed(PlayerIndex.One, Buttons.A));
            }
        }

        /// <summary>
        /// Four flakes, one of each colour, are placed just above the bowl with spawning pushed 60
        /// seconds off. Catching all within 10 frames gives 1+2+3+4 = 10.
        /// </summary>
        [Fact]
        public void CaughtFlakesScoreRedOneBlueTwoGreenThreeWhiteFour()
        {
            Play(r => Script(r), trial: false);

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                foreach (object f in Tap('x')) yield return f;
                foreach (object f in Reach("Snowflake")) yield return f;
                Screen game = Top;
                Vector2 bowl = Field<Sprite>(game, "bowl").Position;
                List<Sprite> flakes = Field<List<Sprite>>(game, "snowFlakes");
                flakes.Clear();
                // Pushing the next spawn a minute away keeps new flakes out of the list while it
                // is counted down to empty.
                SetField(game, "timeTilNextFlake", TimeSpan.FromSeconds(60));
                foreach (string colour in new[] { "red", "blue", "green", "white" })
                {
                    Sprite flake = new Sprite("Snowflake//" + colour);
                    flake.LoadContent(GameManager.content);
                    // Bowl X minus 35 lines each flake up with the bowl, the same offset the job
                    // test steers by.
                    flake.Position = new Vector2(bowl.X - 35, 500);
                    flakes.Add(flake);
                }
                foreach (object f in Until(() => flakes.Count == 0, 10)) yield return f;
                Assert.Equal(10, Field<int>(game, "score"));
            }
        }
    }
}
