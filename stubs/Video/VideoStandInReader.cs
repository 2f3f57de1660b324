// Part of the stand-in for XNA's Video (MonoGame DesktopGL cannot play video): takes the place of MonoGame's
// VideoReader, whose Video crashes the process, and builds the stand-in Video from the .mp4 beside the .xnb.
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Reads a video .xnb (as written by MonoGame's VideoProcessor) into a stand-in Video.
    /// </summary>
    internal sealed class VideoStandInReader : ContentTypeReader<Video>
    {
        #region Reading

        /// <summary>
        /// Reads the fields VideoWriter writes (file name, duration, width, height, frames per second, soundtrack
        /// type); the numbers are zeros, so the duration and size come from the .mp4 file itself.
        /// </summary>
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            string fileName = input.ReadObject<string>();
            input.ReadObject<int>();    // duration in milliseconds
            input.ReadObject<int>();    // width
            input.ReadObject<int>();    // height
            input.ReadObject<float>();  // frames per second
            input.ReadObject<int>();    // soundtrack type

            string rootDirectory = input.ContentManager.RootDirectory;
            string path = Path.Combine(rootDirectory, Path.GetDirectoryName(input.AssetName), fileName);

            Mp4Header header;
            using (Stream stream = Path.IsPathRooted(path) ? File.OpenRead(path) : TitleContainer.OpenStream(path))
            {
                header = Mp4Header.Read(stream);
            }

            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider
                .GetService(typeof(IGraphicsDeviceService));

            return new Video(graphics.GraphicsDevice, header.Duration, header.Width, header.Height);
        }

        #endregion
    }
}
