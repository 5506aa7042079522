using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A texture drawn centred on Position; a sheet of rows by columns frames is animated at FPS
    /// frames a second.
    /// </summary>
    public class Sprite
    {
        Texture2D texture;
        string assetName;
        int columns = 1, frameWidth, frameHeight, frameCount = 1;
        int currFrame;
        /// <summary>
        /// Loops left to play; below zero the sheet loops for ever.
        /// </summary>
        int loopNumber = -1;
        float fps;
        double frameTime;

        public Vector2 Position;
        public Vector2 Scale = Vector2.One;
        public float Rotation;
        public SpriteEffects Effect = SpriteEffects.None;

        public Sprite(string asset)
        {
            assetName = asset;
        }

        public Sprite(string asset, int rows, int columns, int frameWidth, int frameHeight, int frameCount, float fps)
        {
            assetName = asset;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.frameCount = frameCount;
            this.fps = fps;
        }

        public string AssetName
        {
            get { return assetName; }
        }

        /// <summary>
        /// The centre of a frame.
        /// </summary>
        public Vector2 Origin
        {
            get { return new Vector2(frameWidth / 2f, frameHeight / 2f); }
        }

        public int Height
        {
            get { return frameHeight; }
        }

        /// <summary>
        /// The box the sprite covers on the screen.
        /// </summary>
        public Rectangle SpriteRect
        {
            get
            {
                return new Rectangle((int)(Position.X - Origin.X * Scale.X), (int)(Position.Y - Origin.Y * Scale.Y),
                    (int)(frameWidth * Scale.X), (int)(frameHeight * Scale.Y));
            }
        }

        public int FrameNum
        {
            get { return frameCount; }
        }

        public int CurrFrame
        {
            get { return currFrame; }
            set { currFrame = value; }
        }

        /// <summary>
        /// Frames a second; 0 stops the sheet.
        /// </summary>
        public float FPS
        {
            get { return fps; }
            set { fps = value; }
        }

        /// <summary>
        /// Loops still to play after Play; 0 once they are done.
        /// </summary>
        public int LoopNumber
        {
            get { return loopNumber; }
        }

        /// <summary>
        /// Plays the sheet from its first frame for the given number of loops, then stops.
        /// </summary>
        public void Play(int loops)
        {
            loopNumber = loops;
            currFrame = 0;
            frameTime = 0;
        }

        /// <summary>
        /// A copy that shares the loaded texture and has its own position and state.
        /// </summary>
        public static Sprite Copy(Sprite sprite)
        {
            return (Sprite)sprite.MemberwiseClone();
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(assetName);
            if (frameWidth == 0)
            {
                frameWidth = texture.Width;
                frameHeight = texture.Height;
            }
        }

        public void Update(GameTime gameTime)
        {
            if (fps <= 0 || loopNumber == 0)
                return;
            frameTime += gameTime.ElapsedGameTime.TotalSeconds;
            while (frameTime >= 1.0 / fps && loopNumber != 0)
            {
                frameTime -= 1.0 / fps;
                if (currFrame < frameCount - 1)
                    currFrame++;
                else if (loopNumber < 0 || --loopNumber > 0)
                    currFrame = 0;
            }
        }

        public void Draw(SpriteBatch batch)
        {
            Draw(batch, Position, Scale, Color.White);
        }

        public void Draw(SpriteBatch batch, Color color)
        {
            Draw(batch, Position, Scale, color);
        }

        public void Draw(SpriteBatch batch, Vector2 position, Color color)
        {
            Draw(batch, position, Scale, color);
        }

        public void Draw(SpriteBatch batch, Vector2 position, Vector2 scale, Color color)
        {
            Rectangle source = new Rectangle(currFrame % columns * frameWidth, currFrame / columns * frameHeight, frameWidth, frameHeight);
            batch.Draw(texture, position, source, color, Rotation, Origin, scale, Effect, 0f);
        }
    }
}
