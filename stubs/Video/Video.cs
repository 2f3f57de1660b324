// Stand-in for XNA's Video: MonoGame DesktopGL cannot play video, and constructing its Video crashes the
// process from the finalizer thread. This one only knows the length and size of the clip (read from the .mp4
// by VideoStandInReader) so that VideoPlayer can pretend to play it.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// A video loaded by the content manager: its duration and frame size, no pictures.
    /// </summary>
    public sealed class Video
    {
        #region Properties

        /// <summary>
        /// How long the video plays.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Width of a frame, in pixels.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Height of a frame, in pixels.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Device on which VideoPlayer creates the frame texture.
        /// </summary>
        internal GraphicsDevice GraphicsDevice { get; private set; }

        #endregion

        #region Initialization

        /// <summary>
        /// Made by VideoStandInReader only.
        /// </summary>
        internal Video(GraphicsDevice graphicsDevice, TimeSpan duration, int width, int height)
        {
            GraphicsDevice = graphicsDevice;
            Duration = duration;
            Width = width;
            Height = height;
        }

        #endregion
    }
}
