/*
 * Keeps generated files in a private temporary directory, so a file written once under a name is
 * handed out again by reference instead of being rewritten. The public FileCacheManager only
 * forwards to FileCacheManagerCore, which holds it through a weak reference. GetFile looks up an
 * entry by name, writes a uniquely named file on a miss and registers it. Additions, and entries
 * that stop being in use, post events to a queue. A background thread drains that queue and trims
 * the cache when the queue goes empty or a timeout passes. Once the core is disposed or the
 * wrapper has been garbage-collected, it deletes every entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using ObroRo.CSS.ToolBox.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.CSS.ToolBox.FileCache
{
    /// <summary>
    ///     Class to manage temporary view files.
    /// </summary>
    public sealed class FileCacheManager : IDisposable
    {
        /// <summary>
        /// The core is owned strongly here but points back only weakly. Dropping the last reference
        /// to this wrapper therefore lets it be collected, and the cleaner thread then removes the
        /// cached files.
        /// </summary>
        private readonly FileCacheManagerCore _managerCore;
        
        /// <summary>
        ///     Initializes a new instance of <see cref="FileCacheManager" /> class.
        /// </summary>
        public FileCacheManager(CacheSettings settings)
        {
            _managerCore = new FileCacheManagerCore(this, settings);
        }

        /// <summary>
        ///     Initializes a new instance of <see cref="FileCacheManager" /> class.
        /// </summary>
        public FileCacheManager()
            : this(new CacheSettings())
        {
        }

        /// <summary>
        ///     Disposes of the <see cref="FileCacheManager" /> instance and its resources.
        /// </summary>
        public void Dispose()
        {
            // Only signals the cleaner thread; deletion happens later on that thread, so files may
            // still exist right after this returns.
            _managerCore.Dispose();
        }

        /// <summary>
        ///     Gets the cache settings used by this <see cref="FileCacheManager"/>.
        /// </summary>
        public CacheSettings Settings => _managerCore.Settings;

        /// <summary>
        ///     Gets a reference to a temporary file with the specified file name.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="fileWriter">Action to write the contents of the temporary file.</param>
        /// <returns>A reference to the temporary file.</returns>
        public ICachedFileReference GetFile(string fileName, Action<Stream> fileWriter)
        {
            return _managerCore.GetFile(fileName, fileWriter);
        }

        /// <summary>
        ///     Gets a reference to a temporary file with the specified file name.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="fileWriter">Action to write the contents of the temporary file.</param>
        /// <returns>A reference to the temporary file.</returns>
        public ICachedFileReference GetFile(string fileName, Action<FileInfo> fileWriter)
        {
            return _managerCore.GetFile(fileName, fileWriter);
        }
    }
    /// <summary>
    /// Holds the cache state and the cleaner thread. Every access to _entries is made under
    /// _syncRoot, which is re-entered freely because Monitor locks are reentrant.
    /// </summary>
    internal sealed class FileCacheManagerCore : IDisposable
    {
        private enum CacheEvent
        {
            EntryAdded,
            EntryIsNowNotUsed,
            Disposed
        }

        private volatile bool _isDisposed;

        private readonly System.WeakReference<FileCacheManager> _parentManager;
        private readonly BlockingCollection<CacheEvent> _cacheEventsQueue;
        private readonly Thread _cleanerThread;
        private readonly object _syncRoot;

        private readonly CacheSettings _settings;
        private readonly DirectoryInfo _cacheRoot;
        private readonly Dictionary<string, CacheEntry> _entries;

        public FileCacheManagerCore(FileCacheManager parentManager, CacheSettings settings)
        {
            if (parentManager == null)
            {
                throw new ArgumentNullException(nameof(parentManager));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            _parentManager = new System.WeakReference<FileCacheManager>(parentManager);
            _syncRoot = new object();

            _settings = settings;
            // Keys compare ignoring case, so "Report.pdf" and "report.PDF" name the same entry.
            _entries = new Dictionary<string, CacheEntry>(StringComparer.InvariantCultureIgnoreCase);
            // The cache root is a new random subdirectory obtained from the temp file service, and
            // all cached files are created directly inside it.
            _cacheRoot = ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.CreateRandomSubdirectory();

            _cacheEventsQueue = new BlockingCollection<CacheEvent>(new ConcurrentQueue<CacheEvent>());

            _cleanerThread = new Thread(CleanerThreadProc)
            {
                IsBackground = true,
                Priority = ThreadPriority.BelowNormal,
                Name = "CacheCleaner_" + _cacheRoot.Name
            };
            _cleanerThread.Start();
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            PushCacheEvent(CacheEvent.Disposed);
        }

        private void EnsureNotDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        private void CleanerThreadProc()
        {
            while (true)
            {
                try
                {
                    CacheEvent o;
                    FileCacheManager parent;
                    // Waits up to ForcedCleanupTimeout for an event. A timeout still falls through
                    // to a cleanup pass, so limits such as free disk space are rechecked even when
                    // no files are added or released.
                    var isTimeout = !_cacheEventsQueue.TryTake(out o, _settings.ForcedCleanupTimeout);
                    // A Disposed event, or a wrapper that has been garbage-collected, ends the
                    // thread after removing every cached file.
                    if (!isTimeout && o == CacheEvent.Disposed
                        || !_parentManager.TryGetTarget(out parent))
                    {
                        DeleteAllEntries();
                        break;
                    }

                    // Cleanup runs only once the queue is drained, so a burst of events causes one
                    // pass instead of one per event.
                    if (_cacheEventsQueue.Count == 0)
                    {
                        CleanupCache();
                    }
                }
                catch (Exception ex)
                {
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(ex, LogCategory.Application);
                }
            }
        }

        private void DeleteAllEntries()
        {
            lock (_syncRoot)
            {
                foreach (var entryPair in _entries.ToArray())
                {
                    try
                    {
                        DeleteEntry(entryPair.Key, entryPair.Value);
                    }
                    catch (Exception ex)
                    {
                        ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(ex, LogCategory.Application);
                    }
                }
            }
        }

        private void CleanupCache()
        {
            var totalOverrun = GetTotalOverrunBytes();
            var entryCountOverrun = GetEntryCountOverrun();
            // With no count or size overrun, a pass is still needed only if some entry is marked
            // obsolete.
            if (totalOverrun <= 0 && entryCountOverrun <= 0)
            {
                lock (_syncRoot)
                {
                    if (!_entries.Any(e => e.Value.IsObsolete))
                    {
                        return;
                    }
                }
            }

            var deletedEntriesCount = 0;
            long deletedEntriesSize = 0;
            KeyValuePair<string, CacheEntry>[] currentEntries;
            lock (_syncRoot)
            {
                // The snapshot lets sorting run without the lock; each entry is locked and
                // rechecked individually below.
                currentEntries = _entries.ToArray();
            }

            // Descending order puts true before false, so entries marked obsolete come first.
            // Within each group, the least recently used entry comes first.
            var sortedEntries = currentEntries
                .OrderByDescending(e => e.Value.IsObsolete)
                .ThenBy(e => e.Value.LastUsageDateTime);

            foreach (var entryPair in sortedEntries)
            {
                lock (_syncRoot)
                {
                    entryPair.Value.RefreshIsInUse();
                    // Obsolete entries are deleted regardless of the limits and without checking
                    // IsInUse.
                    if (entryPair.Value.IsObsolete)
                    {
                        deletedEntriesCount++;
                        deletedEntriesSize += entryPair.Value.File.Length;
                        DeleteEntry(entryPair.Key, entryPair.Value);
                    }
                    else
                    {
                        // Stops at the first non-obsolete entry once both targets are met.
                        // Example: with MaxCachedFiles 1000, 1003 entries and sizes under the
                        // limits, the count overrun is 3 and the byte overrun 0. The three least
                        // recently used entries not in use are removed, then the loop breaks.
                        if (deletedEntriesSize >= totalOverrun
                            && deletedEntriesCount >= entryCountOverrun)
                        {
                            break;
                        }
                        // Entries still in use are skipped and do not count towards the targets,
                        // so eviction moves on to the next least recently used entry.
                        if (!entryPair.Value.IsInUse)
                        {
                            deletedEntriesCount++;
                            deletedEntriesSize += entryPair.Value.File.Length;
                            DeleteEntry(entryPair.Key, entryPair.Value);
                        }
                    }
                }
            }
        }

        private int GetEntryCountOverrun()
        {
            int result;
            lock (_syncRoot)
            {
                result = _entries.Count - _settings.MaxCachedFiles;
            }
            if (result <= 0)
            {
                return 0;
            }
            return result;
        }

        private long GetTotalOverrunBytes()
        {
            var diskOverrun = GetDiskOverrunBytes();
            long cacheSize;
            lock (_syncRoot)
            {
                // File.Length reads the size cached in each FileInfo, which is why both write
                // paths call Refresh after writing.
                cacheSize = _entries.Sum(e => e.Value.File.Length);
            }

            var cacheOverrun = cacheSize - _settings.MaxCacheSize;
            // The larger shortfall wins: 20 MB over MaxCacheSize while free space is 250 MB short
            // of its target gives 250 MB to free.
            return Math.Max(diskOverrun, cacheOverrun);
        }

        private long GetDiskOverrunBytes()
        {
            string root;
            lock (_syncRoot)
            {
                root = _cacheRoot.Root.FullName;
            }
            var diskFree = new DriveInfo(root).AvailableFreeSpace;
            // With the default 400 MB target and 150 MB free, 250 MB must be freed; more free
            // space than the target yields 0.
            var diskFreeOverrun = _settings.DesiredFreeDiskSpace - diskFree;
            if (diskFreeOverrun <= 0)
            {
                return 0;
            }
            return diskFreeOverrun;
        }

        private void PushCacheEvent(CacheEvent cacheEvent)
        {
            _cacheEventsQueue.Add(cacheEvent);
        }

        /// <summary>
        /// Appends a counter to the requested name until no file exists there, so "view.tmp"
        /// becomes "view.tmp0", or "view.tmp1" if that exists. It only checks existence, so callers
        /// must create the file before releasing the lock to claim the name.
        /// </summary>
        private FileInfo GetUniqueFile(string fileName)
        {
            lock (_syncRoot)
            {
                int index = 0;
                string tempPath;
                do
                {
                    tempPath = Path.Combine(_cacheRoot.FullName, fileName + index++);
                } while (File.Exists(tempPath));

                return new FileInfo(tempPath);
            }
        }

        private FileStream CreateFile(string fileName, out FileInfo fileInfo)
        {
            lock (_syncRoot)
            {
                fileInfo = GetUniqueFile(fileName);
                // The file is created while the lock is still held, so no other call can pick the
                // same unused name in between.
                return fileInfo.Create();
            }
        }

        private FileInfo WriteFile(string fileName, Action<Stream> fileWriter)
        {
            FileInfo result;
            // Only name selection and creation are locked. The caller's writer runs outside the
            // lock on the open stream, which is closed before the FileInfo is refreshed.
            using (var file = CreateFile(fileName, out result))
            {
                fileWriter(file);
            }
            // Refresh makes the returned FileInfo report the written length and existence, not
            // values cached before writing.
            result.Refresh();
            return result;
        }

        private FileInfo WriteFile(string fileName, Action<FileInfo> fileWriter)
        {
            lock (_syncRoot)
            {
                var result = GetUniqueFile(fileName);
                // Here the writer runs inside the lock because GetUniqueFile does not create the
                // file. The writer must create it at the given path, and other cache operations
                // wait until it finishes.
                fileWriter(result);
                result.Refresh();
                return result;
            }
        }

        private void AddEntry(string fileName, CacheEntry entry)
        {
            _entries.Add(fileName, entry);
            // Subscribing lets a release of the entry wake the cleaner, since an entry that is no
            // longer in use becomes evictable.
            entry.IsInUseChanged += Entry_OnIsInUseChanged;
            PushCacheEvent(CacheEvent.EntryAdded);
        }

        /// <summary>
        /// Removes the entry from the dictionary and then its file from disk. A name not in the
        /// dictionary throws ArgumentException and deletes no file.
        /// </summary>
        private void DeleteEntry(string fileName, CacheEntry entry)
        {
            entry.IsInUseChanged -= Entry_OnIsInUseChanged;
            bool result;
            lock (_syncRoot)
            {
                result = _entries.Remove(fileName);
            }
            if (result)
            {
                if (entry.File.Exists)
                {
                    entry.File.Delete();
                }
                return;
            }
            throw new ArgumentException();
        }

        private void Entry_OnIsInUseChanged(object sender, Events.PropertyChangedEventArgs<bool> e)
        {
            if (e.NewValue != e.OldValue
                && !e.NewValue)
            {
                PushCacheEvent(CacheEvent.EntryIsNowNotUsed);
            }
        }

        public CacheSettings Settings => _settings;

        public ICachedFileReference GetFile(string fileName, Action<Stream> fileWriter)
        {
            return GetFile(fileName, fn => WriteFile(fn, fileWriter));
        }

        public ICachedFileReference GetFile(string fileName, Action<FileInfo> fileWriter)
        {
            return GetFile(fileName, fn => WriteFile(fn, fileWriter));
        }

        private ICachedFileReference GetFile(string fileName, Func<string, FileInfo> fileWriter)
        {
            EnsureNotDisposed();
            // Rooted names such as "C:\data\x" or "\x" are rejected, since Path.Combine would
            // otherwise discard the cache root.
            if (Path.IsPathRooted(fileName))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.PathShouldNotContainRoot,
                        fileName));
            }

            CacheEntry cachedEntry;
            bool isCached;
            lock (_syncRoot)
            {
                isCached = _entries.TryGetValue(fileName, out cachedEntry);

                if (isCached)
                {
                    return new CachedFileReference(cachedEntry);
                }
            }

            // For the stream overload the writer runs outside _syncRoot, so slow writes do not
            // block lookups. As a result, two threads may write the same name at once.
            var file = fileWriter(fileName);

            lock (_syncRoot)
            {
                CacheEntry tempEntry;
                // Second lookup: if another thread registered this name during the write, the
                // freshly written file is deleted and the existing entry is shared instead.
                var tempIsCached = _entries.TryGetValue(fileName, out tempEntry);
                if (tempIsCached)
                {
                    file.Delete();
                    return new CachedFileReference(tempEntry);
                }

                tempEntry = new CacheEntry(file);
                var reference = new CachedFileReference(tempEntry);
                AddEntry(fileName, tempEntry);
                return reference;
            }
        }
    }
}
