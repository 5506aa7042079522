// Stand-in for video playback: MonoGame's DesktopGL Video and VideoPlayer throw
// NotImplementedException. These take their place in the game's own build (CS0436 is off for it):
// a video is its size and length, read by VideoReader from the placeholder CompanyIntro.xnb, and
// playing it shows a blank frame of that size until its length has passed.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public class Video
    {
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        internal GraphicsDevice device;
    }

    public class VideoPlayer
    {
        Video video;
        Stopwatch clock = new Stopwatch();
        Texture2D frame;

        /// <summary>
        /// Playing from Play until the video's length has passed, then Stopped.
        /// </summary>
        public MediaState State
        {
            get { return video != null && clock.IsRunning && clock.Elapsed < video.Duration ? MediaState.Playing : MediaState.Stopped; }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public Texture2D GetTexture()
        {
            if (frame == null)
                frame = new Texture2D(video.device, video.Width, video.Height);
            return frame;
        }
    }

    /// <summary>
    /// Reads a video's width, height and length in milliseconds.
    /// </summary>
    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            Video video = new Video();
            video.Width = input.ReadInt32();
            video.Height = input.ReadInt32();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadInt32());
            video.device = ((IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            return video;
        }
    }
}
