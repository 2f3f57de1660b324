// Part of the stand-in for XNA's Video (MonoGame DesktopGL cannot play video): reads a clip's duration and
// frame size from its .mp4 file, because MonoGame's VideoProcessor writes zeros for them into the .xnb.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Duration (movie header box 'mvhd') and frame size (track header box 'tkhd' of the first track that has one)
    /// of an MP4 file.
    /// </summary>
    internal sealed class Mp4Header
    {
        #region Properties

        /// <summary>
        /// Length of the movie.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Width of the video track, in pixels.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Height of the video track, in pixels.
        /// </summary>
        public int Height { get; private set; }

        #endregion

        #region Reading

        /// <summary>
        /// Reads the header of the MP4 file in a seekable stream.
        /// </summary>
        public static Mp4Header Read(Stream stream)
        {
            Mp4Header header = new Mp4Header();
            header.ReadBoxes(stream, stream.Length);
            return header;
        }

        /// <summary>
        /// Walks the boxes from the stream's position to end, going into the ones that lead to mvhd and tkhd.
        /// </summary>
        private void ReadBoxes(Stream stream, long end)
        {
            byte[] boxHeader = new byte[16];

            while (stream.Position + 8 <= end)
            {
                long start = stream.Position;
                stream.ReadExactly(boxHeader, 0, 8);
                long size = BinaryPrimitives.ReadUInt32BigEndian(boxHeader);
                string type = Encoding.ASCII.GetString(boxHeader, 4, 4);

                if (size == 1)
                {
                    stream.ReadExactly(boxHeader, 8, 8);
                    size = (long)BinaryPrimitives.ReadUInt64BigEndian(boxHeader.AsSpan(8));
                }
                else if (size == 0)
                {
                    size = end - start;
                }

                long boxEnd = start + size;
                if (size < 8 || boxEnd > end)
                    return;

                if (type == "moov" || type == "trak")
                    ReadBoxes(stream, boxEnd);
                else if (type == "mvhd")
                    ReadMovieHeader(ReadContent(stream, boxEnd));
                else if (type == "tkhd" && Width == 0)
                    ReadTrackHeader(ReadContent(stream, boxEnd));

                stream.Position = boxEnd;
            }
        }

        /// <summary>
        /// mvhd: version, flags, times (32 bits in version 0, 64 in version 1), timescale, duration.
        /// </summary>
        private void ReadMovieHeader(byte[] box)
        {
            ReadOnlySpan<byte> data = box;
            long timeScale;
            long duration;

            if (data[0] == 1)
            {
                timeScale = BinaryPrimitives.ReadUInt32BigEndian(data.Slice(20));
                duration = (long)BinaryPrimitives.ReadUInt64BigEndian(data.Slice(24));
            }
            else
            {
                timeScale = BinaryPrimitives.ReadUInt32BigEndian(data.Slice(12));
                duration = BinaryPrimitives.ReadUInt32BigEndian(data.Slice(16));
            }

            if (timeScale > 0)
                Duration = TimeSpan.FromSeconds((double)duration / timeScale);
        }

        /// <summary>
        /// tkhd: width and height are its last 8 bytes, 16.16 fixed point (0 for tracks without pictures).
        /// </summary>
        private void ReadTrackHeader(byte[] box)
        {
            ReadOnlySpan<byte> data = box;
            Width = (int)(BinaryPrimitives.ReadUInt32BigEndian(data.Slice(data.Length - 8)) >> 16);
            Height = (int)(BinaryPrimitives.ReadUInt32BigEndian(data.Slice(data.Length - 4)) >> 16);
        }

        /// <summary>
        /// The rest of the current box.
        /// </summary>
        private static byte[] ReadContent(Stream stream, long boxEnd)
        {
            byte[] content = new byte[boxEnd - stream.Position];
            stream.ReadExactly(content);
            return content;
        }

        #endregion
    }
}
