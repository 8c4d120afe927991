/*
 * Shares one object among several handles through a reference count. Each handle made by the
 * constructor or by CopyReference holds one count, and disposing a handle releases it. When the
 * count reaches zero, the optional handler runs once inside the shared lock. The wrapped object
 * itself is not disposed here; the handler is the place to do that.
 */
using System;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.ReferenceCounting
{
    public class RefCounted<TObject> : IDisposable where TObject : class
    {
        private class Context
        {
            public object SyncRoot;
            public TObject Value;
            public Action LastReferenceDisposedHandler;
            public int ReferenceCount;
        }

        public RefCounted(TObject value, Action lastReferenceDisposedHandler=null)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            _context = new Context
            {
                SyncRoot = new object(),
                Value = value,
                LastReferenceDisposedHandler = lastReferenceDisposedHandler,
                ReferenceCount = 1
            };
        }

        private RefCounted(RefCounted<TObject> reference)
        {
            lock (reference._context.SyncRoot)
            {
                // Copying from a disposed handle throws, so the count cannot rise again after it
                // has reached zero and the handler has run.
                reference.EnsureNotDisposed();

                _context = reference._context;
                _context.ReferenceCount++;
            }
        }

        public void Dispose()
        {
            lock (_context.SyncRoot)
            {

                // A second Dispose on the same handle is ignored, so one handle never lowers the
                // count twice.
                if (_isDisposed)
                {
                    return;
                }

                _context.ReferenceCount--;
                _isDisposed = true;
                if (_context.ReferenceCount == 0 && _context.LastReferenceDisposedHandler != null)
                {
                    _context.LastReferenceDisposedHandler();
                }
            }
        }

        private void EnsureNotDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }
        }

        public RefCounted<TObject> CopyReference()
        {
            return new RefCounted<TObject>(this);
        }

        public TObject Value
        {
            get
            {
                EnsureNotDisposed();
                return _context.Value;
            }
        }

        private readonly Context _context;
        private bool _isDisposed;
    }
}
