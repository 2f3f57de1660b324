// Part of the stand-in for XNA's Video (MonoGame DesktopGL cannot play video): makes the content manager
// read video .xnb files with VideoStandInReader instead of MonoGame's VideoReader.
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Content;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Registers VideoStandInReader when the game's assembly is loaded.
    /// </summary>
    internal static class VideoStandInRegistration
    {
        #region Initialization

        /// <summary>
        /// Maps the reader name found in video .xnb files to VideoStandInReader.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            ContentTypeReaderManager.AddTypeCreator("Microsoft.Xna.Framework.Content.VideoReader",
                () => new VideoStandInReader());
        }

        #endregion
    }
}
