// Stand-in for XNA 3.1 Microsoft.Xna.Framework.Storage (not in MonoGame): only the members the games call.
// A container is a real folder named after it under the save root: $ACTKOOL_SAVE_DIR, else $XDG_DATA_HOME/ACTKool,
// else ~/.local/share/ACTKool.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The local storage device; always connected.
    /// </summary>
    public sealed class StorageDevice
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        internal StorageDevice()
        {
        }

        /// <summary>
        /// True if the device can be used; always.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens a container: the folder named after it under the save root, created if missing.
        /// </summary>
        /// <param name="titleName">Container name</param>
        /// <returns>Container</returns>
        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(SaveRoot(), titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }

        /// <summary>
        /// The save root, read from the environment now.
        /// </summary>
        static string SaveRoot()
        {
            string dir = Environment.GetEnvironmentVariable("ACTKOOL_SAVE_DIR");
            if (!string.IsNullOrEmpty(dir))
            {
                return System.IO.Path.GetFullPath(dir);
            }
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (!string.IsNullOrEmpty(dataHome))
            {
                return System.IO.Path.Combine(dataHome, "ACTKool");
            }
            return System.IO.Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".local", "share", "ACTKool");
        }
    }

    /// <summary>
    /// An open storage container: a folder.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        /// <summary>The folder.</summary>
        readonly string path;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="path">Folder</param>
        internal StorageContainer(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The container's folder.
        /// </summary>
        public string Path
        {
            get { return this.path; }
        }

        /// <summary>
        /// True once disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Closes the container (the folder stays).
        /// </summary>
        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
