using EasyStorage;
using Microsoft.Xna.Framework;

namespace _Core
{
    public class Storage
    {
        #region Constants

        private const int storageFileVersion = 1;
        #endregion

        private ISaveDevice saveDevice;
        private bool initialized;

        private readonly string storageContainerName;

        // Read and writes save data to/from local storage.
        private string fileName;
        private bool timeToWrite;
        private bool timeToRead;

        private IStorageUser storageUser;

        public Storage(string _storageContainerName)
        {
            storageContainerName = _storageContainerName;
        }

        public void Initialize(Game game)
        {
            if (initialized)
            {
                return;
            }

            // Set Storage Language
            // English, German, French, and Spanish.
            EasyStorageSettings.SetSupportedLanguages(
                Language.English,
                Language.German,
                Language.French,
                Language.Spanish);
#if WINDOWS
            // Create the save device.
            SharedSaveDevice sharingSaveDevice = new SharedSaveDevice();

            // Attach the save device to the game.
            game.Components.Add(sharingSaveDevice);

            saveDevice = sharingSaveDevice;

            // Ask the player to select a device if they haven't already.
            saveDevice.DeviceSelectorCanceled +=
                (object s, SaveDeviceEventArgs e) => e.Response = SaveDeviceEventResponse.Force;

            saveDevice.DeviceDisconnected +=
                (object s, SaveDeviceEventArgs e) => e.Response = SaveDeviceEventResponse.Force;

            saveDevice.PromptForDevice();

            // Store the selected SaveDevice each time a new one is chosen.
            sharingSaveDevice.DeviceSelected += (s, e) => saveDevice = (SaveDevice)s;
#endif
            // Record that Initialize has been called so it cannot be called again.
            initialized = true;
        }

        public bool FileExists(string fileName)
        {
            try
            {
                if (saveDevice.IsReady)
                {
                    return saveDevice.FileExists(storageContainerName, fileName);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Can save
        /// </summary>
        public bool CanSave()
        {
            try
            {
                if (saveDevice.IsReady)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;

        }
        #region Save And Load

        public void Update()
        {
            // Do we want to read the game data?
            if (timeToRead)
                try
                {
                    // Let's see if we have a device to save to:
                    if (saveDevice.IsReady)
                    {
                        timeToRead = false;     // Reset flag

                        // I like checking if the file exists if I can because 
                        // "Load" will throw an exception if the file doesn't exist.
                        if (saveDevice.FileExists(storageContainerName, fileName))
                        {
                            saveDevice.Load(storageContainerName, fileName,
                                                (stream) => { using (System.IO.StreamReader r = new System.IO.StreamReader(stream)) { storageUser.Read(r); } });
                        }
                    }
                }
                catch { }

            if (timeToWrite)
            {
                try
                {
                    // Let's see if we have a device to save to:
                    if (saveDevice.IsReady)
                    {
                        timeToWrite = false;    // Reset flag

                        saveDevice.Save(storageContainerName, fileName,
                                        (stream) => { using (System.IO.StreamWriter w = new System.IO.StreamWriter(stream)) { storageUser.Write(w); } });
                    }
                }
                catch { }
            }
        }

        public void Read(IStorageUser _storageUser, string _fileName)
        {
            storageUser = _storageUser;
            fileName = _fileName;

            timeToRead = true;      // Flag this for the next Update()
        }

        public void Write(IStorageUser _storageUser, string _fileName)
        {
            storageUser = _storageUser;
            fileName = _fileName;

            timeToWrite = true;     // Flag this for the next Update()
        }
        #endregion
    }
}
