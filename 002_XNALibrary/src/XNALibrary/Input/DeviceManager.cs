using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace XNALibrary
{
    /// <summary>
    /// Holds one selected StorageDevice. operationPending marks an open selector or a running save
    /// or load, and hides the warning screen while set.
    /// </summary>
    public class DeviceManager : GameComponent
    {
        /// <summary>
        /// StorageDevice that the system will access
        /// </summary>
        private StorageDevice storageDevice;

        /// <summary>
        /// Tells if we are looking for a device
        /// </summary>
        private bool operationPending;

        /// <summary>
        /// Tells if we are looking for a device
        /// </summary>
        public bool OperationPending
        {
            get { return operationPending; }
        }

        /// <summary>
        /// Constructor for the save/load system
        /// </summary>
        /// <param name="game">Current game.</param>
        public DeviceManager(Game game)
            : base(game)
        {

        }

        /// <summary>
        /// Search for and prompt the user to select a Storage Device
        /// </summary>
        /// <param name="pIndex">The player index.</param>
        public void ShowStorageDevice(PlayerIndex pIndex)
        {
            // The selector opens only when the Guide is hidden and no operation is pending. The
            // flag is set before the call so repeated calls are ignored, and the catch clears it
            // so a failed call does not block later attempts.
            if (!Guide.IsVisible && !operationPending)
            {
                try
                {
                    operationPending = true;
                    // FindStorageDevice runs as the callback once the user has chosen.
                    StorageDevice.BeginShowSelector(pIndex, FindStorageDevice, "");
                }
                catch
                {
                    operationPending = false;
                }
            }
        }

        /// <summary>
        /// Search for and prompt the user to select a Storage Device
        /// </summary>
        public void ShowStorageDevice()
        {
            // Same guard as the PlayerIndex overload.
            if (!Guide.IsVisible && !operationPending)
            {
                try
                {
                    operationPending = true;
                    StorageDevice.BeginShowSelector(FindStorageDevice, "");
                }
                catch
                {
                    operationPending = false;
                }
            }
        }

        /// <summary>
        /// Returns the status of the storage device enumeration and selection
        /// operation.
        /// </summary>
        /// <param name="result">The result.</param>
        private void FindStorageDevice(IAsyncResult result)
        {
            // Retrieve the selected storage device
            storageDevice = StorageDevice.EndShowSelector(result);

            // wait to continue until the guide has gone away
            while (Guide.IsVisible) { }

            // operation is no longer pending
            operationPending = false;
        }

        /// <summary>
        /// Saves down the game data using XML serialization.
        /// </summary>
        /// <param name="saveData">The game data to be saved.</param>
        /// <returns>True if the game data was saved, false if it could not be.</returns>
        public bool SaveGame(GameData saveData, String containerName, String fileName)
        {
            // Declared outside the try so the catch can release whatever was opened.
            StorageContainer container = null;
            Stream stream = null;

            try
            {
                // An operation is pending
                operationPending = true;

                // Open a storage container
                IAsyncResult result = storageDevice.BeginOpenContainer(containerName, null, null);
                // Blocks the calling thread until the container is open, so the whole save is
                // synchronous.
                result.AsyncWaitHandle.WaitOne();
                container = storageDevice.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                // Dispose if we already have a file that is saved
                if (container.FileExists(fileName))
                    container.DeleteFile(fileName);

                // Create the file
                stream = container.CreateFile(fileName);

                // Serializes the GameData instance into our filestream.
                XmlSerializer serializer = new XmlSerializer(typeof(GameData));
                serializer.Serialize(stream, saveData);

                // The file stream is closed before its container is disposed.
                stream.Close();

                container.Dispose();

                // No operation is pending
                operationPending = false;
                return true;
            }
            catch
            {
                // Any failure, including a null storageDevice when nothing is selected, ends here:
                // the flag is cleared and the caller gets false instead of an exception.
                operationPending = false;

                // A failing Dispose or Close is swallowed so cleanup cannot throw out of SaveGame.
                try
                {
                    if (container != null)
                        container.Dispose();

                    if (stream != null)
                        stream.Close();
                }
                catch { }
            }
            return false;
        }

        /// <summary>
        /// Loads and returns GameData with an XML file on an already preselected
        /// storage device
        /// </summary>
        /// <param name="containerName">The name of the container you wish to save up.</param>
        /// <param name="fileName">The file name that handles saving.</param>
        /// <returns>The deserialized file of quick game data from the hard drive.</returns>
        public GameData LoadGame(String containerName, String fileName)
        {
            // Declared outside the try so the catch can release them.
            StorageContainer container = null;
            Stream stream = null;

            try
            {
                // An operation is pending
                operationPending = true;

                // Open a storage container
                IAsyncResult result = storageDevice.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();
                container = storageDevice.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                stream = container.OpenFile(fileName, FileMode.OpenOrCreate, FileAccess.Read);


                // Deserializes the game data from our filestream.
                XmlSerializer serializer = new XmlSerializer(typeof(GameData));
                // as yields null when the XML root is not a GameData, and that null is returned as
                // is.
                GameData data = serializer.Deserialize(stream) as GameData;
                
                stream.Close();

                container.Dispose();

                // No operation is pending
                operationPending = false;

                return data;
            }
            catch
            {
                // Every failure, such as no selected device, a missing container or unreadable
                // XML, falls through to returning a new GameData rather than throwing.
                operationPending = false;

                try
                {
                    if (container != null)
                        container.Dispose();

                    if (stream != null)
                        stream.Close();
                }
                catch { }
            }
            // We did not load the data, so return a new instance.
            return new GameData();
        }

        /// <summary>
        /// verifies that we have a storage device selected
        /// </summary>
        /// <returns>True/False</returns>
        public bool HasSelectedStorageDevice()
        {
            if (storageDevice == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Verify that the selected device is still connected
        /// </summary>
        /// <returns></returns>
        public bool StorageDeviceConnected()
        {
            if (storageDevice != null)
                if (storageDevice.IsConnected)
                    return true;
            return false;
        }

        /// <summary>
        /// Determines if we need to show the device warning screen.
        /// </summary>
        /// <returns>True if there is no valid device and no operation is pending.</returns>
        public bool ShouldShowWarningScreen()
        {
            // True when no device is selected or the selected one was disconnected, but never
            // while an operation is pending.
            if ((!HasSelectedStorageDevice() || !StorageDeviceConnected()) && !OperationPending)
            {
                return true;
            }
            else
                return false;
        }
    }
}
