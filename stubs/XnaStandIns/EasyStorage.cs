// Stand-in for EasyStorage, the XNA save-device library that no package registry serves.
// A PC has one device, the disk: asking for a device selects it at once, and each container
// is a folder under the user's local data folder, or under GAME_SAVE_DIR when that is set.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>
    /// Languages the device prompts can be shown in.
    /// </summary>
    public enum Language
    {
        English,
        German,
        French,
        Spanish
    }

    /// <summary>
    /// Library-wide settings.
    /// </summary>
    public static class EasyStorageSettings
    {
        /// <summary>
        /// Sets the languages of the device prompts; the disk needs no prompt, so none is kept.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    /// <summary>
    /// What to do after the player cancels the device selector or the device goes away.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        Force
    }

    /// <summary>
    /// Arguments of a device event; the handler sets the response.
    /// </summary>
    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    /// <summary>
    /// A device that files are saved to and loaded from, by container and file name.
    /// </summary>
    public interface ISaveDevice
    {
        bool IsReady { get; }

        event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        void PromptForDevice();

        bool FileExists(string containerName, string fileName);

        void Save(string containerName, string fileName, Action<Stream> saveAction);

        void Load(string containerName, string fileName, Action<Stream> loadAction);
    }

    /// <summary>
    /// The disk as a save device, once selected.
    /// </summary>
    public abstract class SaveDevice : IGameComponent, ISaveDevice
    {
        public bool IsReady { get; private set; }

        public event EventHandler DeviceSelected;

        // The disk has no selector to cancel and is never disconnected, so these never fire.
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled
        {
            add { }
            remove { }
        }

        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected
        {
            add { }
            remove { }
        }

        public void Initialize()
        {
            // The disk needs no setting up.
        }

        /// <summary>
        /// Selects the disk at once, the only device there is.
        /// </summary>
        public void PromptForDevice()
        {
            IsReady = true;
            DeviceSelected?.Invoke(this, EventArgs.Empty);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(Path.Combine(ContainerFolder(containerName), fileName));
        }

        public void Save(string containerName, string fileName, Action<Stream> saveAction)
        {
            string folder = ContainerFolder(containerName);
            Directory.CreateDirectory(folder);
            using (FileStream stream = File.Create(Path.Combine(folder, fileName)))
            {
                saveAction(stream);
            }
        }

        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(ContainerFolder(containerName), fileName)))
            {
                loadAction(stream);
            }
        }

        private static string ContainerFolder(string containerName)
        {
            string root = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            return Path.Combine(root, containerName);
        }
    }

    /// <summary>
    /// The save device shared by all players.
    /// </summary>
    public class SharedSaveDevice : SaveDevice
    {
    }
}
