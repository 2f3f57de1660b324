// Stand-in for XNA's VideoPlayer: MonoGame DesktopGL cannot play video. Play starts a clock, State stays
// Playing for the video's duration, and GetTexture gives a black frame of the video's size.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Pretends to play a Video: a clock and a black frame.
    /// </summary>
    public sealed class VideoPlayer
    {
        #region Fields

        private Video video;
        private Texture2D texture;
        private readonly Stopwatch clock = new Stopwatch();

        #endregion

        #region Properties

        /// <summary>
        /// Playing from Play until the video's duration has elapsed, Stopped otherwise.
        /// </summary>
        public MediaState State
        {
            get
            {
                if (video == null || !clock.IsRunning)
                    return MediaState.Stopped;

                if (clock.Elapsed >= video.Duration)
                {
                    clock.Stop();
                    return MediaState.Stopped;
                }

                return MediaState.Playing;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts playing the video from its beginning.
        /// </summary>
        public void Play(Video video)
        {
            if (this.video != video && texture != null)
            {
                texture.Dispose();
                texture = null;
            }

            this.video = video;
            clock.Restart();
        }

        /// <summary>
        /// The current frame: always black, the size of the video (created once).
        /// </summary>
        public Texture2D GetTexture()
        {
            if (texture == null)
            {
                int width = Math.Max(1, video.Width);
                int height = Math.Max(1, video.Height);
                Color[] black = new Color[width * height];
                Array.Fill(black, Color.Black);

                texture = new Texture2D(video.GraphicsDevice, width, height);
                texture.SetData(black);
            }

            return texture;
        }

        #endregion
    }
}
