using System;
using System.Globalization;
using System.IO;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CSS.ToolBox.TempFilesManagement
{
    /// <summary>
    /// Keeps the temporary files of one owner in a storage folder of its own under the product's
    /// temporary folder. The storage is locked while the manager lives, so a manager started later
    /// removes only storages whose owners are gone. Dispose removes the storage.
    /// </summary>
    public sealed class TempFileManager : ITempFileManager, IDisposable
    {
        private readonly object _syncRoot = new object();
        private readonly DirectoryInfo _storage;
        private readonly TempStorageLock _storageLock;
        private bool _isDisposed;

        public TempFileManager()
        {
            var tempDir = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.TemporaryFileStorageSettings.TempDir;
            if (String.IsNullOrWhiteSpace(tempDir) || !Path.IsPathRooted(tempDir))
            {
                throw new ResuscitationSuiteException(String.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.TempPathIsNotValidError, tempDir));
            }

            var root = Directory.CreateDirectory(tempDir);
            RemoveAbandonedStorages(root);

            var storageId = Guid.NewGuid().ToString("N");
            _storageLock = new TempStorageLock(storageId);
            _storageLock.Lock();
            _storage = root.CreateSubdirectory(storageId);
        }

        public string GetRandomFileName()
        {
            EnsureNotDisposed();
            return Path.Combine(_storage.FullName, Guid.NewGuid().ToString("N"));
        }

        public DirectoryInfo CreateRandomSubdirectory()
        {
            return Directory.CreateDirectory(GetRandomFileName());
        }

        public string AllocatePathForFile(string fileName)
        {
            return Path.Combine(CreateRandomSubdirectory().FullName, fileName);
        }

        /// <summary>
        /// Unless preserveAttributes is set, the copy gets normal attributes, so a read-only original
        /// gives a writable copy.
        /// </summary>
        public FileInfo CopyToTempStorage(string sourceFileName, bool preserveAttributes)
        {
            var source = new FileInfo(sourceFileName);
            if (!source.Exists)
            {
                throw new FileNotFoundException(NonLocalizableStrings.FileDoesNotExists, sourceFileName);
            }

            var destination = AllocatePathForFile(source.Name);
            return preserveAttributes ? source.CopyTo(destination) : source.CopyToWithoutAttributes(destination, false);
        }

        /// <summary>
        /// Removes the storage with its files and releases its lock. A file that can't be deleted is
        /// logged and left behind; the next manager removes it once it is free.
        /// </summary>
        public void Dispose()
        {
            lock (_syncRoot)
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
            }

            DeleteStorage(_storage);
            _storageLock.Dispose();
        }

        private void EnsureNotDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        /// <summary>
        /// A storage whose lock can be taken has no living owner.
        /// </summary>
        private static void RemoveAbandonedStorages(DirectoryInfo root)
        {
            foreach (var storage in root.GetDirectories())
            {
                using (var storageLock = new TempStorageLock(storage.Name))
                {
                    if (storageLock.TryLock())
                    {
                        DeleteStorage(storage);
                    }
                }
            }
        }

        private static void DeleteStorage(DirectoryInfo storage)
        {
            storage.Refresh();
            if (!storage.Exists)
            {
                return;
            }

            foreach (var file in storage.GetFiles("*", SearchOption.AllDirectories))
            {
                try
                {
                    file.Attributes = FileAttributes.Normal;
                    file.Delete();
                }
                catch (Exception error) when (error is IOException || error is UnauthorizedAccessException)
                {
                    LogHelper.Logger.LogWarning(String.Format(CultureInfo.InvariantCulture,
                        NonLocalizableStrings.TemporaryFileIsLockedErrorFormatString, file.FullName, error.Message), LogCategory.Diagnostic);
                }
            }

            try
            {
                storage.Delete(true);
            }
            catch (IOException)
            {
                // Folders that still hold a locked file stay until a later manager removes them.
            }
        }
    }
}
