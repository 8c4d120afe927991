using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

using ObroRo.SDK.Resources;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// Monitors a filesystem directory for new files as they are created or deleted.
    /// </summary>
    /// <remarks>
    ///     By default this type monitors the SDK integration directory configured
    ///     for the ImportingService.
    /// </remarks>
    [ProgId("SDK10.Integration.FileProcessingManager")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IFileProcessingManagerEvents))]
    [ComDefaultInterface(typeof(IFileProcessingManager))]
    [Guid("12DF91AD-A706-409C-B5C0-68B97FB20D18")]
    [ComVisible(true)]
    public class FileProcessingManager : DisposableSdkObject, IFileProcessingManager
    {
        /// <summary>
        /// The synchronized object.
        /// </summary>
        private readonly object _syncRoot;

        /// <summary>
        /// The directory watcher object.
        /// </summary>
        private readonly FileSystemWatcher _directoryWatcher;

        /// <summary>
        /// A writable list of all the files currently in the source directory.
        /// </summary>
        private readonly HashSet<SdkFile> _files;

        /// <summary>
        /// A read-only view of <see cref="_files"/>.
        /// </summary>
        private readonly ReadOnlySdkFileSet _filesReadOnly;

        /// <summary>
        /// Contains the destination for all the files as they are discovered.
        /// </summary>
        private readonly DirectoryInfo _destinationDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileProcessingManager"/> class.
        /// </summary>
        /// <param name="destinationDirectoryPath">
        /// The fully qualified path to the destination directory.
        /// </param>
        public FileProcessingManager(string destinationDirectoryPath)
            : this(new DirectoryInfo(destinationDirectoryPath))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileProcessingManager"/> class.
        /// </summary>
        /// <param name="destinationDirectory">
        /// A <see cref="DirectoryInfo"/> that specifies the destination directory.
        /// </param>
        public FileProcessingManager(DirectoryInfo destinationDirectory)
            : this(ImporterDirectory.SdkIntegration.GetDirectoryInfo(), destinationDirectory)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileProcessingManager"/> class.
        /// </summary>
        /// <param name="sourceDirectoryPath">
        /// The fully qualifed path to the directory to monitor.
        /// </param>
        /// <param name="destinationDirectoryPath">
        /// The fully qualified path to the destination directory.
        /// </param>
        public FileProcessingManager(
            string sourceDirectoryPath, 
            string destinationDirectoryPath)
            : this(
                new DirectoryInfo(sourceDirectoryPath), 
                new DirectoryInfo(destinationDirectoryPath))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileProcessingManager"/> class.
        /// </summary>
        /// <param name="sourceDirectory">A <see cref="DirectoryInfo"/> specifying the source directory.</param>
        /// <param name="destinationDirectory">A <see cref="DirectoryInfo"/> specifying the destination directory.</param>
        public FileProcessingManager(
            DirectoryInfo sourceDirectory, 
            DirectoryInfo destinationDirectory)
        {
            // validate the parameters.
            if (sourceDirectory.Exists == false)
            {
                // Both folders must already exist. Unlike GetDirectoryInfo, nothing is created
                // here.
                throw new ArgumentException(LocalizableStrings.DirectoryDoesNotExistsError, "sourceDirectory");
            }

            if (destinationDirectory.Exists == false)
            {
                throw new ArgumentException(LocalizableStrings.DirectoryDoesNotExistsError, "destinationDirectory");
            }

            // initialize the fields.
            _syncRoot = new object();
            _files = new HashSet<SdkFile>();
            // The read-only wrapper shares the same set, so callers see later additions and
            // removals.
            _filesReadOnly = new ReadOnlySdkFileSet(_files);
            _destinationDirectory = destinationDirectory;

            // Set up the file watcher.
            _directoryWatcher = new FileSystemWatcher(sourceDirectory.FullName, "*")
            {
                NotifyFilter = NotifyFilters.FileName,
            };

            // Only Created and Deleted are handled. With NotifyFilters.FileName, a file is
            // reported once its name appears, which may be before its writer finishes.
            _directoryWatcher.Created += DirectoryWatcher_OnCreated;
            _directoryWatcher.Deleted += DirectoryWatcher_OnDeleted;
            // Watching starts before the scan below so files created during the scan are not
            // missed. A file seen by both is kept once because the set rejects duplicates.
            _directoryWatcher.EnableRaisingEvents = true;

            // Synchronize the files so we don't allow iterates or anything while
            // we are getting our initial list.
            lock (_syncRoot)
            {
                // The documenation states that the FileSystemWtacher may miss
                // an initial file is present. To ensure we don't miss files,
                // walk the directory on initialization.
                var currentFiles = sourceDirectory.GetFiles();
                // No client can subscribe while the constructor runs, so files found here raise no
                // FileAdded for callers and appear only in Files.
                foreach (var file in currentFiles)
                {
                    // AddFile takes the same lock again, which the owning thread may do. Watcher
                    // events wait until the scan ends.
                    AddFile(file);
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// if set to <c>true</c> this method is executed as a result of an explicit call from
        /// client code. If set to <c>false</c> this method is executed its called by the .NET finalizer.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Base disposal is in finally so it runs even if releasing the watcher throws.
            try
            {
                if (IsDisposed == false)
                {
                    if (disposing)
                    {
                        if (_directoryWatcher != null)
                        {
                            // Handlers are detached before the watcher is disposed. The file set
                            // is left as it is.
                            _directoryWatcher.Created -= DirectoryWatcher_OnCreated;
                            _directoryWatcher.Deleted -= DirectoryWatcher_OnDeleted;
                            _directoryWatcher.Dispose();
                        }
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //--------------------------------------------------------------------------
        // FileSystemWatcher event handlers
        //--------------------------------------------------------------------------

        /// <summary>
        /// Handles the <see cref="FileSystemWatcher.Deleted"/> event.
        /// </summary>
        /// <param name="sender">The object reporting the event.</param>
        /// <param name="e">Describes the event.</param>
        private void DirectoryWatcher_OnDeleted(object sender, FileSystemEventArgs e)
        {
            // Watcher events arrive on worker threads. RemoveFile and AddFile take the lock
            // themselves.
            RemoveFile(new FileInfo(e.FullPath));
        }

        /// <summary>
        /// Handles the <see cref="FileSystemWatcher.Created"/> event.
        /// </summary>
        /// <param name="sender">The object reporting the event.</param>
        /// <param name="e">Describes the event.</param>
        private void DirectoryWatcher_OnCreated(object sender, FileSystemEventArgs e)
        {
            AddFile(new FileInfo(e.FullPath));
        }

        /// <summary>
        /// Adds the specified file to the file list and fires <see cref="FileAdded"/>.
        /// </summary>
        /// <param name="file">A <see cref="FileInfo"/> describing the file being added.</param>
        private void AddFile(FileInfo file)
        {
            // The SdkFile is built outside the lock; only the set update and the event need it.
            var sdkFile = new SdkFile(file, _destinationDirectory);
            lock (_syncRoot)
            {
                // Add returns false for a file already known by SdkFile equality, so repeated
                // Created events or overlap with the start-up scan raise FileAdded once.
                if (_files.Add(sdkFile))
                {
                    // Handlers run while the lock is held. They may use Files on this thread, but
                    // waiting on another thread that needs the lock deadlocks.
                    InvokeFileAdded(sdkFile);
                }
            }
        }

        /// <summary>
        /// Removes the specified file from the file list and fires <see cref="FileDeleted"/>.
        /// </summary>
        /// <param name="file">A <see cref="FileInfo"/> describing the file being removed.</param>
        private void RemoveFile(FileInfo file)
        {
            SdkFile removedFile;
            // A probe built from the deleted path, used only for matching.
            var@object = new SdkFile(file, _destinationDirectory);
            lock (_syncRoot)
            {
                // The stored instance is looked up so FileDeleted carries the same object
                // FileAdded gave out. An unknown path raises nothing.
                removedFile = _files.FirstOrDefault(x => x.Equals(@object));
                if (removedFile != null)
                {
                    _files.Remove(removedFile);
                    InvokeFileDeleted(removedFile);
                }
            }
        }

        /// <summary>
        /// Gets the collection of known files in the source directory.
        /// </summary>
        public ISdkFileSet Files
        {
            // The set changes on watcher threads, so enumerate it inside ExecuteSynchronized.
            get { return _filesReadOnly; }
        }

        /// <summary>
        /// Provides a way to arrange for exclusive access to iterate over the <see cref="Files"/> collection.
        /// </summary>
        /// <param name="action">The method to execute.</param>
        public void ExecuteSynchronized(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Watcher events wait while the action runs, so a long action delays add and delete
            // notifications.
            lock (_syncRoot)
            {
                action();
            }
        }

        /// <summary>
        /// Occurs when a new file is added to the directory being monitored.
        /// </summary>
        public event EventHandler<FileListChangedEventArgs> FileAdded;

        /// <summary>
        /// Invokes the event handlers attached to our <see cref="FileAdded"/> event.
        /// </summary>
        /// <param name="file">The added file.</param>
        private void InvokeFileAdded(ISdkFile file)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler.
            var handler = FileAdded;
            if (handler != null)
            {
                handler(this, new FileListChangedEventArgs(file));
            }
        }

        /// <summary>
        /// Occurs when a new file is deleted from the directory being monitored.
        /// </summary>
        public event EventHandler<FileListChangedEventArgs> FileDeleted;

        /// <summary>
        /// Invokes the event handlers attached to our <see cref="FileDeleted"/> event.
        /// </summary>
        /// <param name="file">The deleted file.</param>
        private void InvokeFileDeleted(ISdkFile file)
        {
            // Local copy for the same reason as in InvokeFileAdded.
            var handler = FileDeleted;
            if (handler != null)
            {
                handler(this, new FileListChangedEventArgs(file));
            }
        }
    }
}
