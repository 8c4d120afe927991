using System;
using System.IO;

namespace ObroRo.CSS.ToolBox.FileCache
{
    /// <summary>
    /// One consumer handle on a cache entry. The entry counts it as in use from construction until
    /// Dispose.
    /// </summary>
    internal sealed class CachedFileReference : ICachedFileReference, ICachedItemReference, IDisposable, INotifyDisposed
    {
        private readonly CacheEntry _entry;

        public CachedFileReference(CacheEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            _entry = entry;
            // The entry subscribes to Disposed here, which is how Dispose later removes this
            // reference from it.
            entry.AddConsumer(this);
        }

        public FileInfo File
        {
            get
            {
                EnsureNotDisposed();
                return _entry.File;
            }
        }

        /// <summary>
        /// Implements <see cref="IDisposable"/>.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                // Set before raising Disposed, so a handler that calls Dispose again does nothing.
                IsDisposed = true;
                InvokeDisposed();
            }
        }

        public event EventHandler Disposed;

        private void InvokeDisposed()
        {
            var handler = Disposed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void EnsureNotDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        /// <summary>
        /// Returns <value>True</value> when this object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Implements <see cref="ICachedItemReference"/>.
        /// </summary>
        /// <remarks>
        /// DEPRECATED: please call <see cref="Dispose"/> instead!
        /// </remarks>
        public void Release()
        {
            Dispose();
        }

        /// <summary>
        /// Marks the cached file as obsolete. The file will be cleaned automatically at the first opportunity.
        /// </summary>
        /// <exception cref="ObjectDisposedException"><see cref="Dispose"/> was called.</exception>
        public void MarkAbsolete()
        {
            EnsureNotDisposed();
            // The flag lives on the shared entry, so it affects every reference to the same file
            // and stays set after this reference is disposed.
            _entry.IsObsolete = true;
        }
    }
}
