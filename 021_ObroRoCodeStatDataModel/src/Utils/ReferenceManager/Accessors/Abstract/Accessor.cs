/*
 * Base class for objects that hand out a value of type T and can save it elsewhere; subclasses
 * supply capture, release and the two saves. It also holds at most one file cache item reference.
 * The previous reference is released whenever a new one is associated, and again on dispose.
 * Disposed is raised once, on the first disposing call. One lock object, shared with subclasses
 * through LockContext, guards the cache reference so that association and release never
 * interleave.
 */
#region Using

using System;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.FileCache;

#endregion Using

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract
{
    public abstract class Accessor<T> : IValueAccessor<T>, IDisposable, INotifyDisposed
        where T : class
    {
        protected Accessor()
        {
            // New accessors start with no pending changes. Callers set PendingChanges later, and
            // subclasses read it when deciding how to save.
            PendingChanges = ValuePendingChanges.NoChanges;
        }

        #region IValueAccessor<T> members

        public abstract T CaptureValue();

        public abstract void ReleaseValue();

        public abstract void SaveCopy(string newPath);

        public abstract void SaveAs(string fileName);

        #endregion IValueAccessor<T> members

        #region IDisposable and IsDisposed

        private readonly object _lockContext = new object();

        /// <summary>
        /// Exposed so that derived classes guard their value with the same lock that protects the
        /// cache reference.
        /// </summary>
        protected object LockContext
        {
            get
            {
                return _lockContext;
            }
        }

        /// <summary>
        /// Close is an alias for Dispose.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        public ValuePendingChanges PendingChanges { get; set; }

        public ICachedItemReference AssociatedCacheItemRef { get; private set; }

        /// <summary>
        /// Any reference already held is released first, so replacing it, or passing null, frees
        /// the old item.
        /// </summary>
        public void AssociateCachedItemRef(ICachedItemReference cachedItem)
        {
            lock(_lockContext)
            {
                ReleaseAssociatedCachedItemRef();
                AssociatedCacheItemRef = cachedItem;
            }
        }

        protected void ReleaseAssociatedCachedItemRef()
        {
            lock(_lockContext)
            {
                if(AssociatedCacheItemRef != null)
                {
                    AssociatedCacheItemRef.Release();
                    AssociatedCacheItemRef = null;
                }
            }
        }

        #endregion

        #region IDisposable

        #region Disposed event

        public event EventHandler Disposed;

        /// <summary>
        /// Copying the delegate before the null check keeps a handler that is removed on another
        /// thread from causing a call through null.
        /// </summary>
        private void InvokeDisposed()
        {
            var handler = Disposed;

            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion Disposed event

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// IsDisposed is set before any work runs. A second call, or a re-entrant call from a
        /// Disposed handler, therefore returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(IsDisposed)
            {
                return;
            }

            IsDisposed = true;

            // With disposing false only the flag is set: the cache reference is kept and Disposed
            // is not raised.
            if(disposing)
            {
                // dispose managed state (managed objects).
                ReleaseAssociatedCachedItemRef();

                InvokeDisposed();
            }
        }

        public bool IsDisposed { get; private set; }

        #endregion
    }
}
