/*
 * Shares one lazily captured value among counted references. Each Reference adds to the count when
 * created and subtracts once when disposed. The value is captured from the IValueAccessor on first
 * request and released when the count reaches zero, unless the accessor's flags say the value has
 * changes. Every Reference call runs under the manager's single lock. Disposing the manager
 * releases the value and closes the accessor whatever the count.
 */
using System;
using System.Threading;

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager
{
    public sealed class ReferenceManager<T> : IDisposable where T : class
    {
        public class Reference : IDisposable
        {
            private readonly ReferenceManager<T> _manager;
            /// <summary>
            /// Makes Dispose take effect once, so one reference never lowers the count twice.
            /// </summary>
            private bool _disposed;

            public Reference(ReferenceManager<T> manager)
            {
                if (manager == null)
                {
                    throw new ArgumentNullException("manager");
                }
                _manager = manager;
                _manager.ThreadSafeInvoke(_manager.AddReference);
            }

            private void EnsureNotDisposed()
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().FullName);
                }
            }
            public T Value
            {
                get
                {
                    EnsureNotDisposed();
                    T newValue = null;
                    // The value is read under the lock, which captures it on first use, and
                    // returned after the lock is left.
                    _manager.ThreadSafeInvoke(() =>
                    {
                        newValue = _manager.Value;
                    });
                    return newValue;
                }
            }

            // if we want to accomadate remote connections, we will likely take advantage of our lazy
            // loading here.  This method will ensure that we capture the value of the underlying object
            // even if it is never referenced locally
            public void CreateValueForcibly()
            {
                EnsureNotDisposed();
                _manager.ThreadSafeInvoke(_manager.CreateValueIfNotCreated);
            }

            public void MarkAsChanged()
            {
                EnsureNotDisposed();
                _manager.ThreadSafeInvoke(_manager.MarkAsChanged);
            }

            public void MarkAsSaved()
            {
                EnsureNotDisposed();
                _manager.ThreadSafeInvoke(_manager.MarkAsSaved);
            }

            public void SaveCopy(string newPath)
            {
                EnsureNotDisposed();
                _manager.ThreadSafeInvoke(() =>
                {
                    _manager.ValueAccessor.SaveCopy(newPath);
                });
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }
                // Releasing the last reference can release the captured value right away.
                _manager.ThreadSafeInvoke(() =>
                {
                    _manager.ReleaseReference();
                });
                _disposed = true;
            }
        }

        private readonly object _lockContext = new object();
        private readonly IValueAccessor<T> _valueAccessor;
        private T _value;
        /// <summary>
        /// This flag, not a null check on _value, tells whether the value is held, so a captured
        /// null is not captured again.
        /// </summary>
        private bool _valueCaptured;
        /// <summary>
        /// Counts live Reference objects; only AddReference and ReleaseReference change it, and
        /// Reference calls both under the lock.
        /// </summary>
        private int _referenceCounter;
        private bool _disposed;
        
        public ReferenceManager(IValueAccessor<T> valueAccessor)
        {
            if (valueAccessor == null)
            {
                throw new ArgumentNullException("valueAccessor");
            }
            _valueAccessor = valueAccessor;
        }

        private void EnsureNotDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        private void ReleaseValueIfNotUsed()
        {
            // The value is kept while any reference is live, when nothing was captured, or while
            // ValueHasChanges is set. For example, with two references, disposing one leaves the
            // count at 1 and keeps the value. Disposing the other then releases it unless the
            // value was marked changed.
            if (_referenceCounter > 0 || !_valueCaptured || _valueAccessor.PendingChanges.IsFlagSet(ValuePendingChanges.ValueHasChanges))
            {
                return;
            }
            _value = null;
            _valueAccessor.ReleaseValue();
            _valueCaptured = false;
        }

        private void CreateValueIfNotCreated()
        {
            if (_valueCaptured)
            {
                return;
            }
            _value = _valueAccessor.CaptureValue();
            _valueCaptured = true;
        }

        private T Value
        {
            get
            {
                CreateValueIfNotCreated();
                return _value;
            }
        }

        private void AddReference()
        {
            _referenceCounter++;
        }

        private void ReleaseReference()
        {
            _referenceCounter--;
            ReleaseValueIfNotUsed();
        }

        private void ThreadSafeInvoke(Action action)
        {
            bool locked = false;
            try
            {
                // Monitor.Enter with a ref flag sets locked only when the lock is taken, so
                // finally exits only a lock that is held, even if the action throws; the lock is
                // reentrant, so an action may call other locked members.
                Monitor.Enter(_lockContext, ref locked);
                action();
            }
            finally
            {
                if (locked)
                {
                    Monitor.Exit(_lockContext);
                }
            }
        }

        public void MarkAsChanged()
        {
            EnsureNotDisposed();
            // Setting ValueHasChanges keeps a captured value from being released until MarkAsSaved
            // clears the flags.
            _valueAccessor.PendingChanges |= ValuePendingChanges.ValueHasChanges;
        }

        public void MarkAsSaved()
        {
            EnsureNotDisposed();
            // Every flag is reset, including ValueIsNotInRepository, and the value is then
            // released if no reference is using it; called directly rather than through a
            // Reference, this runs without taking the lock.
            _valueAccessor.PendingChanges = ValuePendingChanges.NoChanges;
            ReleaseValueIfNotUsed();
        }

        public bool HasPendingChanges
        {
            get
            {
                EnsureNotDisposed();
                return _valueAccessor.PendingChanges.IsChanged();
            }
        }

        public IValueAccessor<T> ValueAccessor
        {
            get
            {
                EnsureNotDisposed();
                return _valueAccessor;
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // The value is released and the accessor closed under the lock; a second Dispose
            // returns early.
            ThreadSafeInvoke(() =>
            {
                _value = null;
                if (_valueCaptured)
                {
                    _valueAccessor.ReleaseValue();
                    _valueCaptured = false;
                }
                _valueAccessor.Close();
            });
            _disposed = true;
        }
    }
}
