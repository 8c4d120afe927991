using System;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// Describes a file that was added to or removed from a monitored directory.
    /// </summary>
    public class FileListChangedEventArgs : EventArgs, IFileListChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileListChangedEventArgs"/> class.
        /// </summary>
        /// <param name="file">The file being added.</param>
        public FileListChangedEventArgs(ISdkFile file)
        {
            // Stored as given with no null check. The same type serves both added and deleted
            // notifications.
            File = file;
        }

        /// <summary>
        /// Gets information about the file being added.
        /// </summary>
        public ISdkFile File { get; private set; }
    }
}
