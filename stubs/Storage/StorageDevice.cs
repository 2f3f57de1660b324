// Stand-in for XNA's StorageDevice (the Xbox storage device, not in MonoGame). There is one device:
// a folder on disk, the storage root, set by the XNA_STORAGE_ROOT environment variable, else
// XNAStorage in the user's data folder. Each container is a folder under it. The selector picks
// this device at once and calls back.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// A device that holds storage containers
    /// </summary>
    public class StorageDevice
    {
        /// <summary>
        /// The folder that holds the containers
        /// </summary>
        public static string StorageRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XNAStorage");
                return root;
            }
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowSelector(callback, state);
        }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedAsyncResult)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return new CompletedAsyncResult(new StorageContainer(Path.Combine(StorageRoot, displayName)), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedAsyncResult)result).Result;
        }
    }
}
