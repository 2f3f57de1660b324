// Part of the stand-in for XNA's Video (MonoGame DesktopGL cannot play video): takes the place of MonoGame's
// VideoReader, whose Video crashes the process, and builds the stand-in Video from the .mp4 beside the .xnb.
// MonoGame's VideoProcessor writes zeros for the duration and size, so they are read from the .mp4's
// movie header (mvhd) and first track header (tkhd).
using System;
using System.Buffers.Binary;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Reads a video .xnb (as written by MonoGame's VideoProcessor) into a stand-in Video.
    /// </summary>
    internal sealed class VideoStandInReader : ContentTypeReader<Video>
    {
        #region Initialization

        /// <summary>
        /// Maps the reader name found in video .xnb files to this reader when the game's assembly is loaded.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            ContentTypeReaderManager.AddTypeCreator("Microsoft.Xna.Framework.Content.VideoReader",
                () => new VideoStandInReader());
        }

        #endregion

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

            string path = Path.Combine(input.ContentManager.RootDirectory, Path.GetDirectoryName(input.AssetName), fileName);
            TimeSpan duration = TimeSpan.Zero;
            int width = 0, height = 0;
            using (Stream stream = Path.IsPathRooted(path) ? File.OpenRead(path) : TitleContainer.OpenStream(path))
            {
                ReadBoxes(stream, stream.Length, ref duration, ref width, ref height);
            }

            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider
                .GetService(typeof(IGraphicsDeviceService));

            return new Video(graphics.GraphicsDevice, duration, width, height);
        }

        /// <summary>
        /// Walks the boxes of an .mp4 up to end, into moov and trak, reading mvhd and the first tkhd
        /// </summary>
        private static void ReadBoxes(Stream stream, long end, ref TimeSpan duration, ref int width, ref int height)
        {
            byte[] header = new byte[8];

            while (stream.Position + 8 <= end)
            {
                long start = stream.Position;
                stream.ReadExactly(header);
                long size = BinaryPrimitives.ReadUInt32BigEndian(header);
                string type = Encoding.ASCII.GetString(header, 4, 4);
                if (size == 1)
                {
                    stream.ReadExactly(header);
                    size = (long)BinaryPrimitives.ReadUInt64BigEndian(header);
                }
                else if (size == 0)
                    size = end - start;

                long boxEnd = start + size;
                if (size < 8 || boxEnd > end)
                    return;

                if (type == "moov" || type == "trak")
                    ReadBoxes(stream, boxEnd, ref duration, ref width, ref height);
                else if (type == "mvhd" || (type == "tkhd" && width == 0))
                {
                    byte[] box = new byte[boxEnd - stream.Position];
                    stream.ReadExactly(box);
                    ReadOnlySpan<byte> data = box;
                    if (type == "tkhd")
                    {
                        // width and height are the box's last two 16.16 fixed-point numbers
                        width = (int)(BinaryPrimitives.ReadUInt32BigEndian(data.Slice(data.Length - 8)) >> 16);
                        height = (int)(BinaryPrimitives.ReadUInt32BigEndian(data.Slice(data.Length - 4)) >> 16);
                    }
                    else
                    {
                        // version 1 holds 64-bit times
                        long timeScale = BinaryPrimitives.ReadUInt32BigEndian(data.Slice(data[0] == 1 ? 20 : 12));
                        long length = data[0] == 1 ? (long)BinaryPrimitives.ReadUInt64BigEndian(data.Slice(24))
                            : BinaryPrimitives.ReadUInt32BigEndian(data.Slice(16));
                        if (timeScale > 0)
                            duration = TimeSpan.FromSeconds((double)length / timeScale);
                    }
                }

                stream.Position = boxEnd;
            }
        }

        #endregion
    }
}
