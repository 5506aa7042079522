/*
 * Drives the game through whole jobs as a player would. Each test hands Play a local iterator that
 * yields to let the game advance. Between yields it feeds key, button, stick and steering input,
 * then reads the top screen, the song and private fields by name. Reach and Until wait for a named
 * screen or a condition, some with a frame limit. Some tests skip ahead in time by calling a
 * screen's Update with a large elapsed GameTime. ScriptEnded tells a script that ran to its end
 * apart from one cut short when the program closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;
using Xunit;
using static BranoRex.Tests.GameRun;

namespace BranoRex.Tests
{
    /// <summary>
    /// One test a job, each through the running game as a player drives it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Short alias so the intro assertions can compare the video player's state without the
        /// full media namespace.
        /// </summary>
        const Microsoft.Xna.Framework.Media.MediaState Playing = Microsoft.Xna.Framework.Media.MediaState.Playing;

        /// <summary>
        /// Intro video, then title, then menu. The run must outlive the whole script, so
        /// ScriptEnded is checked after Play returns.
        /// </summary>
        [Fact]
        public void IntroPlaysThenTitleTakesAToTheMenu()
        {
            GameRun run = Play(r => Script());

            IEnumerable Script()
            {
                // Waits until the intro is both on top and actually playing, so the 60-frame check
                // below starts from a known playing state.
                foreach (object f in Until(() => Top is CompanyIntroScreen && ((CompanyIntroScreen)Top).player.State == Playing)) yield return f;
                CompanyIntroScreen intro = (CompanyIntroScreen)Top;
                foreach (object f in Frames(60)) yield return f;
                Assert.Equal(Playing, intro.player.State);
                Assert.Equal("CompanyIntro", Top.myName);
                // The title song must already be playing once Title is reached, before the intro
                // has even left the screen list.
                foreach (object f in Reach("Title")) yield return f;
                Assert.Equal("Happy Boy End Theme", Song.Name);
                Assert.True(Song.IsPlaying);
                // 'a' is tapped only after the intro has left Current (waiting up to 400 frames),
                // so the press lands on the title and not on a screen still fading out.
                foreach (object f in Until(() => !Current.Contains(intro), 400)) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("MainMenu")) yield return f;
                Assert.DoesNotContain(Current, s => s.myName == "Title");
                // The menu is reached with keyboard input alone, yet player one is still the one
                // recorded.
                Assert.Equal(PlayerIndex.One, GameManager.player.Index);
            }
            Assert.True(run.ScriptEnded);
        }

        /// <summary>
        /// Trial build: the menu shows the trial backdrop, 'a' does nothing, Start opens Purchase
        /// over a paused menu, and 'y' still reaches Scene.
        /// </summary>
        [Fact]
        public void TrialMenuOffersPurchaseAndScene()
        {
            Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu(pad: true)) yield return f;
                Assert.Equal(PlayerIndex.One, GameManager.player.Index);
                // The backdrop sprite's asset name is how the tests tell trial mode from full
                // mode.
                Assert.Equal("trial mode main menu", Field<Sprite>(Top, "back").AssetName);
                foreach (object f in Tap('a')) yield return f;
                // Thirty frames after 'a' the menu is still on top, so in trial mode that choice
                // is closed.
                foreach (object f in Frames(30)) yield return f;
                Assert.Equal("MainMenu", Top.myName);
                foreach (object f in r.Press(Start)) yield return f;
                foreach (object f in Reach("Purchase")) yield return f;
                // Purchase is stacked over the menu, not swapped in for it, and the menu is paused
                // underneath.
                Assert.Same(Named("MainMenu"), Top.covering);
                Assert.Equal(ScreenState.Paused, Named("MainMenu").currentScreenState);
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("MainMenu")) yield return f;
                foreach (object f in Tap('y')) yield return f;
                foreach (object f in Reach("Scene")) yield return f;
            }
        }

        /// <summary>
        /// With 'a' and 'b' both going down in the same frame, only the first choice, Skating, is
        /// taken. StartSled must never appear in the list.
        /// </summary>
        [Fact]
        public void FullMenuTakesTheFirstOfTwoChoicesInOneFrame()
        {
            Play(r => Script(r), trial: false);

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                Assert.Equal("Main Menu", Field<Sprite>(Top, "back").AssetName);
                // The keys are set down directly, not tapped, so both are down in the same frame.
                Key('a', true);
                Key('b', true);
                foreach (object f in Reach("Skating")) yield return f;
                Assert.DoesNotContain(Current, s => s.myName == "StartSled");
            }
        }

        /// <summary>
        /// Walks the scene builder's strip and held-graphic state. 'a' either toggles the mountain
        /// or picks and places a graphic, 'r' turns it, 'o' flips it, 'y' tints it and 'b' drops
        /// it. With nothing held, 'y' and 'b' act on every placed graphic instead.
        /// </summary>
        [Fact]
        public void SceneBuilderPlacesTintsTurnsFlipsAndDeletes()
        {
            Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu(pad: true)) yield return f;
                foreach (object f in Tap('y')) yield return f;
                foreach (object f in Reach("Scene")) yield return f;
                Assert.Equal("Nothing Broken", Song.Name);
                SceneGame scene = (SceneGame)Top;
                Strip strip = Field<Strip>(scene, "strip");
                List<Graphic> placed = Field<List<Graphic>>(scene, "graphics");
                // A getter and not a copy, because the held graphic changes from tap to tap.
                Func<Graphic> held = () => Field<Graphic>(scene, "currGraphic");

                foreach (object f in Tap('a')) yield return f;
                // Selection 0 toggles the mountain flag instead of handing over a graphic.
                Assert.True(Field<bool>(scene, "mountain"));
                Assert.Null(held());
                foreach (object f in Tap(GameRun.Down)) yield return f;
                foreach (object f in Tap(GameRun.Down)) yield return f;
                Assert.Equal(2, strip.Selection);
                foreach (object f in Tap('a')) yield return f;
                Graphic cloud = held();
                Assert.Equal("Scene//cloud", cloud.Asset);
                Sprite cloudSprite = Field<Sprite>(cloud, "texture");
                foreach (object f in Tap('r')) yield return f;
                // One 'r' turns the held cloud a quarter turn. The comparison uses 4 decimal
                // places because the rotation is a float.
                Assert.Equal(MathHelper.PiOver2, cloudSprite.Rotation, 4);
                foreach (object f in Tap('o')) yield return f;
                Assert.Equal(SpriteEffects.FlipHorizontally, cloudSprite.Effect);
                foreach (object f in Tap('y')) yield return f;
                // One 'y' moves the colour index from 0 to 1.
                Assert.Equal(1, Field<int>(cloud, "color"));
                foreach (object f in Tap('a')) yield return f;
                Assert.Equal(new[] { cloud }, placed);
                Assert.Null(held());

                foreach (object f in Tap(GameRun.Down)) yield return f;
                foreach (object f in Tap('a')) yield return f;
                Assert.Equal("Scene//house", held().Asset);
                // 'b' while holding drops the house without placing it, so only the cloud stays.
                foreach (object f in Tap('b')) yield return f;
                Assert.Null(held());
                Assert.Single(placed);
                // Four taps of 'a' pick up, place, pick up and place houses, giving the cloud plus
                // two houses, 3 in all.
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Tap('a')) yield return f;
                Assert.Equal(3, placed.Count);
                foreach (object f in Tap('y')) yield return f;
                // With nothing held, 'y' tints every placed graphic: the cloud goes from 1 to 2
                // and each house from 0 to 1.
                Assert.Equal(new[] { 2, 1, 1 }, placed.Select(g => Field<int>(g, "color")));
                foreach (object f in Tap('b')) yield return f;
                // With nothing held, 'b' clears every placed graphic.
                Assert.Empty(placed);

                Sprite cursor = Field<Sprite>(scene, "cursor");
                // Full-right stick on axis 0. The cursor must reach the safe area's right edge
                // within 120 frames and still be there 5 frames later, so it is clamped there.
                r.Axis(0, 32767);
                foreach (object f in Until(() => cursor.Position.X == GameManager.screens.safeArea.Right, 120)) yield return f;
                foreach (object f in Frames(5)) yield return f;
                Assert.Equal(GameManager.screens.safeArea.Right, cursor.Position.X);
                // The stick is centred again before leaving, so it does not keep pushing in the
                // next screen.
                r.Axis(0, 0);
                foreach (object f in Tap(GameRun.Backspace)) yield return f;
                foreach (object f in Reach("Exit")) yield return f;
            }
        }

        /// <summary>
        /// Skating: moving right, turning up and down, the left clamp at X 200, and a spin that
        /// plays a set number of loops and ends.
        /// </summary>
        [Fact]
        public void SkatingMovesTurnsClampsAndSpins()
        {
            Play(r => Script(r), trial: false);

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("Skating")) yield return f;
                Assert.Equal("Show Your Moves", Song.Name);
                SkatingGame skating = (SkatingGame)Top;
                // Getters, because the boy's position and current pose sprite change every frame.
                Func<Vector2> boy = () => Field<Vector2>(skating, "boyPos");
                Func<Sprite> pose = () => Field<Sprite>(skating, "boyTexture");
                Sprite side = Field<Sprite>(skating, "boySkating");

                foreach (object f in Tap(GameRun.Right, 20)) yield return f;
                // Holding Right for 20 frames carries the boy past X 660, facing right without a
                // flip.
                Assert.True(boy().X > 660);
                Assert.Same(side, pose());
                Assert.Equal(SpriteEffects.None, side.Effect);
                foreach (object f in Tap(GameRun.Up)) yield return f;
                Assert.Same(Field<Sprite>(skating, "boyBack"), pose());
                // Going up switches to the back pose and also flips the side sprite, which shows
                // later when he turns left.
                Assert.Equal(SpriteEffects.FlipHorizontally, side.Effect);
                Assert.True(boy().Y < 400);
                foreach (object f in Tap(GameRun.Down)) yield return f;
                Assert.Same(Field<Sprite>(skating, "boyFront"), pose());
                Key(GameRun.Left, true);
                // Left is held until X reaches 200 (within 400 frames). Five more frames leave him
                // at 200, which shows the clamp.
                foreach (object f in Until(() => boy().X == 200, 400)) yield return f;
                foreach (object f in Frames(5)) yield return f;
                Key(GameRun.Left, false);
                Assert.Equal(200, boy().X);
                Assert.Same(side, pose());
                Assert.Equal(SpriteEffects.FlipHorizontally, side.Effect);

                // 'l' starts a jump with the spin pose and applause. Once jumping ends within 150
                // frames, the spin sprite has no loops left.
                foreach (object f in Tap('l')) yield return f;
                Assert.True(Field<bool>(skating, "jumping"));
                Assert.Same(Field<Sprite>(skating, "boySpin"), pose());
                Assert.True(Sounding("Applause"));
                foreach (object f in Until(() => !Field<bool>(skating, "jumping"), 150)) yield return f;
                Assert.Equal(0, pose().LoopNumber);
            }
        }

        /// <summary>
        /// Sledding: steer into a rock to force a crash, accept the flip screen to restart, then
        /// jump the clock until the house appears and sledding stops.
        /// </summary>
        [Fact]
        public void SleddingCrashFlipsAndTheRunEndsAtTheHouse()
        {
            Play(r => Script(r), trial: false);

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                foreach (object f in Tap('b')) yield return f;
                foreach (object f in Reach("StartSled")) yield return f;
                Assert.Equal("Breakdown", Song.Name);
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("Sledding")) yield return f;
                SleddingGame first = (SleddingGame)Top;
                Sprite sled = Field<Sprite>(first, "sled");
                // Sled X positions of the three lanes, indexed by a rock's state cast to int.
                float[] lanes = { 379, 640, 901 };
                // Each frame, aims at the lowest rock still above Y 700 and steers the sled into
                // its lane, until a hit brings up Flip. After 2400 frames the test fails.
                for (int i = 0; Top.myName != "Flip"; i++)
                {
                    Assert.True(i < 2400, "no rock reached the sled");
                    Rock nearest = Field<List<Rock>>(first, "rocks").Where(rock => rock.Position.Y < 700).OrderBy(rock => -rock.Position.Y).FirstOrDefault();
                    if (nearest != null)
                        Steer(sled.Position.X, lanes[(int)Field<Rock.RockState>(nearest, "myState")]);
                    yield return null;
                }
                // Steering is released so no stick input carries into the flip screen.
                Steer(0, 0);
                Assert.True(Sounding("Long Blast"));
                foreach (object f in Reach("Flip")) yield return f;
                FlippingScreen flip = (FlippingScreen)Top;
                // The 'a' prompt starts fading in only after the "okay" text is fully shown. The
                // wait allows up to 600 frames.
                foreach (object f in Until(() => Field<float>(flip, "aAlpha") > 0, 600)) yield return f;
                Assert.Equal(1f, Field<float>(flip, "okayAlpha"));
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("Sledding")) yield return f;
                SleddingGame second = (SleddingGame)Top;
                // Restarting builds a new Sledding screen instead of reusing the crashed one.
                Assert.NotSame(first, second);

                // GameTime's second argument is the elapsed time, so one Update moves the run on
                // 90 seconds. The house appears, but the sled has not stopped yet.
                second.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(90)));
                Assert.NotNull(Field<House>(second, "gmasHouse"));
                Assert.False(Field<bool>(second, "stopSledding"));
                // Four more seconds reach the house, and sledding stops.
                second.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(4)));
                Assert.True(Field<bool>(second, "stopSledding"));
                // Embankment 8's scale stays the same over five frames, so the scenery stops once
                // the sled does.
                Vector2 bank = Field<List<Sprite>>(second, "embankments")[8].Scale;
                foreach (object f in Frames(5)) yield return f;
                Assert.Equal(bank, Field<List<Sprite>>(second, "embankments")[8].Scale);
                foreach (object f in Tap(GameRun.Backspace)) yield return f;
                foreach (object f in Reach("Exit")) yield return f;
            }
        }

        /// <summary>
        /// Snowflakes: steer the bowl under a falling flake until one is caught. The score must
        /// match that flake's colour value. Then the clock is run out and the score screen leads
        /// back to the menu.
        /// </summary>
        [Fact]
        public void SnowflakesScoreByColourUntilTheClockEnds()
        {
            // Points for each flake asset name, used to check the score of whichever flake gets
            // caught.
            Dictionary<string, int> points = new Dictionary<string, int> {
                { "Snowflake//red", 1 }, { "Snowflake//blue", 2 }, { "Snowflake//green", 3 }, { "Snowflake//white", 4 } };
            Play(r => Script(r), trial: false);

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                foreach (object f in Tap('x')) yield return f;
                foreach (object f in Reach("Snowflake")) yield return f;
                Assert.Equal("Dreamy Flashback", Song.Name);
                SnowflakeGame game = (SnowflakeGame)Top;
                Sprite bowl = Field<Sprite>(game, "bowl");
                List<Sprite> flakes = Field<List<Sprite>>(game, "snowFlakes");
                Sprite target = null;
                List<Sprite> before = null;
                // Loops until the score leaves 0. The flake list is copied before each frame, so
                // the caught flake can be found afterwards.
                for (int i = 0; Field<int>(game, "score") == 0; i++)
                {
                    before = new List<Sprite>(flakes);
                    Assert.True(i < 2400, "no flake was caught");
                    // A new target is picked when there is none, it was removed, or it fell below
                    // Y 565. The pick is the lowest flake with X between 70 and 1130 and Y above
                    // 495.
                    if (target == null || !flakes.Contains(target) || target.Position.Y > 565)
                        target = flakes.Where(flake => flake.Position.X > 70 && flake.Position.X < 1130 && flake.Position.Y < 495)
                            .OrderBy(flake => -flake.Position.Y).FirstOrDefault();
                    if (target != null)
                        Steer(bowl.Position.X, target.Position.X + 35);
                    yield return null;
                }
                Steer(0, 0);
                // The caught flake is the single one from the last copy that is gone but was still
                // above Y 750. This leaves out flakes that fell off the bottom.
                Sprite caught = before.Single(flake => !flakes.Contains(flake) && flake.Position.Y < 750);
                Assert.Equal(points[caught.AssetName], Field<int>(game, "score"));
                Assert.True(Sounding("Magic Wand"));

                // A 120-second elapsed update runs out the game clock and brings up Score over the
                // game.
                game.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(120)));
                foreach (object f in Reach("Score")) yield return f;
                Screen score = Top;
                Assert.Same(game, score.covering);
                foreach (object f in Tap('a')) yield return f;
                // After 'a', the game fades out together with the score screen: once the score is
                // under half, the game is under 0.6.
                foreach (object f in Until(() => score.TransitionPosition < .5f)) yield return f;
                Assert.True(game.TransitionPosition < .6f);
                foreach (object f in Reach("MainMenu")) yield return f;
                foreach (object f in Until(() => !Current.Contains(game))) yield return f;
            }
        }

        /// <summary>
        /// The exit popup pauses the game underneath. 'b' resumes it with the same song still
        /// playing. 'a' fades both popup and game out to the menu, where the menu song is back.
        /// </summary>
        [Fact]
        public void ExitPopupReturnsToTheGameOrFadesItOutToTheMenu()
        {
            Play(r => Script(r), trial: false);

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("Skating")) yield return f;
                Screen skating = Top;
                // The song object is kept so the test can check that resuming does not restart or
                // replace it.
                var song = Song;
                foreach (object f in Tap(GameRun.Backspace)) yield return f;
                foreach (object f in Reach("Exit")) yield return f;
                Assert.Same(skating, Top.covering);
                Assert.Equal(ScreenState.Paused, skating.currentScreenState);
                foreach (object f in Tap('b')) yield return f;
                foreach (object f in Reach("Skating")) yield return f;
                Assert.Same(song, Song);
                Assert.True(song.IsPlaying);

                foreach (object f in Tap(GameRun.Backspace)) yield return f;
                foreach (object f in Reach("Exit")) yield return f;
                Screen exit = Top;
                foreach (object f in Tap('a')) yield return f;
                // The game must fade along with the popup, not wait for it to finish.
                foreach (object f in Until(() => exit.TransitionPosition < .5f)) yield return f;
                Assert.True(skating.TransitionPosition < .6f);
                foreach (object f in Reach("MainMenu")) yield return f;
                foreach (object f in Until(() => !Current.Contains(skating) && !Current.Contains(exit))) yield return f;
                Assert.Equal("Happy Boy End Theme", Song.Name);
            }
        }

        /// <summary>
        /// Trial purchase: 'x' opens SignIn over Purchase and 'b' returns. Turning trial simulation
        /// off then makes Purchase leave by itself for the full-mode menu.
        /// </summary>
        [Fact]
        public void PurchaseFallsBackToSignInAndLeavesOncePaid()
        {
            Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu(pad: true)) yield return f;
                foreach (object f in r.Press(Start)) yield return f;
                foreach (object f in Reach("Purchase")) yield return f;
                foreach (object f in Tap('x')) yield return f;
                foreach (object f in Reach("SignIn")) yield return f;
                Assert.Same(Named("Purchase"), Top.covering);
                foreach (object f in Tap('b')) yield return f;
                foreach (object f in Reach("Purchase")) yield return f;
                // Guide.SimulateTrialMode false makes the game count as bought. No input follows;
                // Purchase reacts to this alone.
                Guide.SimulateTrialMode = false;
                foreach (object f in Reach("MainMenu")) yield return f;
                Assert.Equal("Main Menu", Field<Sprite>(Top, "back").AssetName);
            }
        }

        /// <summary>
        /// Backspace on the menu opens FinalExit over it. 'b' closes it and removes it from the
        /// screen list.
        /// </summary>
        [Fact]
        public void FinalExitBGoesBackToTheMenu()
        {
            Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                foreach (object f in Tap(GameRun.Backspace)) yield return f;
                foreach (object f in Reach("FinalExit")) yield return f;
                Assert.Same(Named("MainMenu"), Top.covering);
                foreach (object f in Tap('b')) yield return f;
                foreach (object f in Reach("MainMenu")) yield return f;
                foreach (object f in Until(() => !Current.Contains(Named("FinalExit")))) yield return f;
            }
        }

        /// <summary>
        /// 'a' on Credits ends the program. The 300 frames after it never run, so the script must
        /// not reach its end.
        /// </summary>
        [Fact]
        public void CreditsAEndsTheProgram()
        {
            GameRun run = Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in r.ToMenu()) yield return f;
                foreach (object f in Tap(GameRun.Backspace)) yield return f;
                foreach (object f in Reach("FinalExit")) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Reach("Credits")) yield return f;
                foreach (object f in Tap('a')) yield return f;
                foreach (object f in Frames(300)) yield return f;
            }
            Assert.False(run.ScriptEnded);
        }

        /// <summary>
        /// The title song continues untouched through the menu. Entering Scene starts its own song
        /// and stops the title one.
        /// </summary>
        [Fact]
        public void ANewSongStopsTheOldOne()
        {
            Play(r => Script(r));

            IEnumerable Script(GameRun r)
            {
                foreach (object f in Reach("Title")) yield return f;
                var title = Song;
                foreach (object f in r.ToMenu()) yield return f;
                Assert.Same(title, Song);
                foreach (object f in Tap('y')) yield return f;
                foreach (object f in Reach("Scene")) yield return f;
                Assert.Equal("Nothing Broken", Song.Name);
                Assert.True(Song.IsPlaying);
                Assert.True(title.IsStopped);
            }
        }
    }
}
