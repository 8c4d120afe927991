/*
 * Tracks one cached file and the consumers using it, holding each consumer only by weak reference
 * so a forgotten consumer can still be collected. A consumer is registered with AddConsumer and
 * dropped either by RemoveConsumer or when it raises Disposed. IsInUse follows whether any
 * consumer remains, and IsInUseChanged is raised on each flip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CSS.ToolBox.FileCache
{
    internal sealed class CacheEntry
    {
        private readonly FileInfo _file;
        private readonly List<WeakReference<INotifyDisposed>> _fileConsumers;
        private bool _isInUse;

        public CacheEntry(FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            _file = file;
            _fileConsumers = new List<WeakReference<INotifyDisposed>>();
            LastUsageDateTime = DateTime.UtcNow;
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsInUseChanged;

        private void InvokeIsInUseChanged(PropertyChangedEventArgs<bool> e)
        {
            var handler = IsInUseChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void RefreshIsInUse()
        {
            // Prunes consumers that were collected without being disposed; those never raise
            // Disposed and would otherwise keep the entry marked in use.
            _fileConsumers.RemoveAll(fu => !fu.IsAlive);
            IsInUse = _fileConsumers.Count > 0;
        }

        public void AddConsumer(INotifyDisposed fileConsumer)
        {
            if (fileConsumer == null)
            {
                throw new ArgumentNullException("fileConsumer");
            }
            _fileConsumers.Add(new WeakReference<INotifyDisposed>(fileConsumer));
            fileConsumer.Disposed += FileConsumer_OnDisposed;
            IsInUse = true;
        }

        public void RemoveConsumer(INotifyDisposed fileConsumer)
        {
            if (fileConsumer == null)
            {
                throw new ArgumentNullException("fileConsumer");
            }
            fileConsumer.Disposed -= FileConsumer_OnDisposed;

            // Exactly one match is required. Zero means the consumer was never added or was
            // already removed, and more than one means it was added twice. Either case throws
            // after the Disposed handler has already been detached.
            if (_fileConsumers.RemoveAll(x => ReferenceEquals(x.Target, fileConsumer)) != 1)
            {
                throw new ArgumentOutOfRangeException("fileConsumer");
            }
            RefreshIsInUse();
        }

        private void FileConsumer_OnDisposed(object sender, EventArgs e)
        {
            RemoveConsumer((INotifyDisposed)sender);
        }

        public FileInfo File
        {
            get
            {
                return _file;
            }
        }

        public DateTime LastUsageDateTime { get; private set; }

        public bool IsObsolete { get; set; }

        /// <summary>
        /// Gets whether the file is in use by <see cref="Utilities.FileCache"/> consumers.
        /// </summary>
        public bool IsInUse
        {
            get
            {
                return _isInUse;
            }
            private set
            {
                if (_isInUse != value)
                {
                    // Stamped only when the in-use state flips, so it records when the entry last
                    // became used or unused.
                    LastUsageDateTime = DateTime.UtcNow;
                    _isInUse = value;
                    // The old value is the negation of the new one because this runs only on a
                    // real change.
                    InvokeIsInUseChanged(new PropertyChangedEventArgs<bool>(!value, value));
                }
            }
        }
    }
}
