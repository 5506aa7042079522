using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using BranoRex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BranoRex.Tests
{
    /// <summary>
    /// Runs the real Game1 as Program does, with a component that plays a script: each yield is one
    /// frame. Keys go in as SDL key events, pad buttons through an SDL virtual game controller.
    /// </summary>
    public class GameRun : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_PushEvent(byte[] sdlEvent);
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6;
        public const int Up = 0x40000052, Down = 0x40000051, Left = 0x40000050, Right = 0x4000004F, Backspace = 8;

        IEnumerator script;
        IntPtr pad = IntPtr.Zero;
        int padIndex = -1, frames;
        public bool ScriptEnded;

        GameRun(Game game, Func<GameRun, IEnumerable> script) : base(game)
        {
            this.script = script(this).GetEnumerator();
        }

        /// <summary>
        /// Plays the script in a new game, trial unless told otherwise; the game exits when it ends.
        /// </summary>
        public static GameRun Play(Func<GameRun, IEnumerable> script, bool trial = true)
        {
            Guide.SimulateTrialMode = trial;
            Game1 game = new Game1();
            GameRun run = new GameRun(game, script);
            game.Components.Add(run);
            try
            {
                game.Run();
            }
            finally
            {
                // Also when the script fails, so that the next test's game can run.
                run.Unplug();
                game.Dispose();
                Guide.SimulateTrialMode = true;
                // MonoGame is not made to run a second game in one process: it queues the game's GL
                // context for deletion by the next run loop, the next test's, after SDL has quit (that
                // crashes), and it closes OpenAL but still takes the sound system as started.
                ((IList)Static(typeof(GraphicsDevice), "_disposeContexts").GetValue(null)).Clear();
                FieldInfo sound = Static(typeof(SoundEffect), "_systemState");
                sound.SetValue(null, Enum.Parse(sound.FieldType, "NotInitialized"));
            }
            return run;
        }

        static FieldInfo Static(Type type, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        public override void Update(GameTime gameTime)
        {
            if (++frames > 7200)
                throw new TimeoutException("the script took more than 7200 frames");
            if (!script.MoveNext())
            {
                ScriptEnded = true;
                Game.Exit();
            }
        }

        public static List<Screen> Current
        {
            get { return Field<List<Screen>>(GameManager.screens, "current"); }
        }

        public static Screen Top
        {
            get { return Current[Current.Count - 1]; }
        }

        public static Screen Named(string name)
        {
            return Field<Dictionary<string, Screen>>(GameManager.screens, "screens")[name];
        }

        public static Cue Song
        {
            get { return Field<Cue>(GameManager.audio, "song"); }
        }

        /// <summary>
        /// Whether the audio engine is playing a cue of that name.
        /// </summary>
        public static bool Sounding(string cue)
        {
            AudioEngine engine = Field<AudioEngine>(GameManager.audio, "engine");
            return Field<List<Cue>>(engine, "ActiveCues").Exists(c => c.Name == cue && c.IsPlaying);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        /// <summary>
        /// An SDL key event: it reaches the keyboard state when the game next reads SDL's events, once a
        /// tick, which may run several frames.
        /// </summary>
        public static void Key(int sym, bool down)
        {
            byte[] sdlEvent = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(sym).CopyTo(sdlEvent, 20);
            SDL_PushEvent(sdlEvent);
        }

        /// <summary>
        /// The virtual pad, plugged in on first use: it is pad One from the next frame on.
        /// </summary>
        IntPtr Pad()
        {
            if (pad == IntPtr.Zero)
            {
                padIndex = SDL_JoystickAttachVirtual(1, 6, 15, 0);
                pad = SDL_JoystickOpen(padIndex);
            }
            return pad;
        }

        public void Button(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(Pad(), button, (byte)(down ? 1 : 0));
        }

        /// <summary>
        /// Axis 0 is the left stick's X, 1 its Y (SDL's grows downward).
        /// </summary>
        public void Axis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(Pad(), axis, value);
        }

        void Unplug()
        {
            if (pad != IntPtr.Zero)
                SDL_JoystickDetachVirtual(padIndex);
        }

        /// <summary>
        /// Presses a key until the game's input has read it down, holds it for the given number of
        /// frames, then releases it until the game's input has read it up. A late frame runs several
        /// updates on one read of SDL's events, so counting frames could let the game miss the key.
        /// </summary>
        public static IEnumerable Tap(int sym, int frames = 0)
        {
            Keys key = sym == Backspace ? Keys.Back : sym == Up ? Keys.Up : sym == Down ? Keys.Down
                : sym == Left ? Keys.Left : sym == Right ? Keys.Right : Keys.A + (sym - 'a');
            return Hold(down => Key(sym, down), () => GameManager.input.IsKeyDown(key), frames);
        }

        /// <summary>
        /// The same with a button of the virtual pad, pad One.
        /// </summary>
        public IEnumerable Press(int button)
        {
            Buttons[] buttons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start };
            return Hold(down => Button(button, down), () => GameManager.input.IsButtonDown(PlayerIndex.One, buttons[button]), 0);
        }

        static IEnumerable Hold(Action<bool> push, Func<bool> isDown, int frames)
        {
            push(true);
            foreach (object frame in Until(isDown)) yield return frame;
            foreach (object frame in Frames(frames)) yield return frame;
            push(false);
            foreach (object frame in Until(() => !isDown())) yield return frame;
        }

        /// <summary>
        /// Waits until the condition holds, failing after the given number of frames.
        /// </summary>
        public static IEnumerable Until(Func<bool> condition, int frames = 600)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < frames, "condition not met in " + frames + " frames");
                yield return null;
            }
        }

        public static IEnumerable Frames(int count)
        {
            for (int i = 0; i < count; i++)
                yield return null;
        }

        /// <summary>
        /// Waits until the named screen is on top and Active.
        /// </summary>
        public static IEnumerable Reach(string name)
        {
            return Until(() => Top.myName == name && Top.currentScreenState == ScreenState.Active);
        }

        /// <summary>
        /// From the start to the main menu with the A key, or the pad's A, making it the player.
        /// </summary>
        public IEnumerable ToMenu(bool pad = false)
        {
            foreach (object frame in Reach("Title")) yield return frame;
            foreach (object frame in pad ? Press(A) : Tap('a')) yield return frame;
            foreach (object frame in Reach("MainMenu")) yield return frame;
        }

        /// <summary>
        /// Steers with the Left and Right keys until the sprite's X is near the target's.
        /// </summary>
        public static void Steer(float x, float target)
        {
            Key(Left, x > target + 8);
            Key(Right, x < target - 8);
        }
    }
}
