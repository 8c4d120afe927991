/*
 * Counts nested holders of a lock and raises events as the count goes from zero to one and back.
 * Lock returns a handle whose Dispose lowers the count by one. IsLockedChanging fires inside the
 * counter's monitor before the count moves. IsLockedChanged fires after the monitor is released,
 * so its handlers run without blocking other threads that take or release locks.
 */
using System;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CSS.ToolBox.ReferenceCounting
{
    public sealed class LockCounter
    {
        private readonly object _locker = new object();
        private volatile int _lockCount;

        public event EventHandler<PropertyChangingNonCancelableEventArgs<bool>> IsLockedChanging;

        private void OnIsLockedChanging(bool newValue)
        {
            var handler = IsLockedChanging;
            if (handler != null)
            {
                handler(this, new PropertyChangingNonCancelableEventArgs<bool>(!newValue, newValue));
            }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsLockedChanged;

        private void OnIsLockedChanged(bool newValue)
        {
            var handler = IsLockedChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs<bool>(!newValue, newValue));
            }
        }

        /// <summary>
        /// Each call adds one to the count. The caller must dispose the returned handle to undo it,
        /// and further Dispose calls on that handle do nothing.
        /// </summary>
        public IDisposable Lock()
        {
            return new Locker(this);
        }

        public int LockCount
        {
            get
            {
                lock (_locker)
                {
                    return _lockCount;
                }
            }
        }

        public bool IsLocked
        {
            get
            {
                lock (_locker)
                {
                    return _lockCount > 0;
                }
            }
        }

        private sealed class Locker : IDisposable
        {
            private readonly LockCounter _parent;
            private volatile bool _isDisposed;

            public Locker(LockCounter parent)
            {
                bool isCounted = false;
                try
                {
                    _parent = parent;

                    bool changed;
                    lock (_parent._locker)
                    {
                        if (_parent._lockCount == 0)
                        {
                            _parent.OnIsLockedChanging(true);
                        }
                        // isCounted is set right after the increment so the catch block knows
                        // whether a rollback is needed. An exception from a Changing handler
                        // leaves the count untouched.
                        _parent._lockCount++;
                        isCounted = true;
                        changed = (_parent.LockCount == 1);
                    }
                    if (changed)
                    {
                        _parent.OnIsLockedChanged(true);
                    }
                }
                catch
                {
                    if (isCounted)
                    {
                        // If a Changed handler throws after counting, Dispose brings the count
                        // back down, so the failed Lock leaves no holder behind.
                        Dispose();
                    }
                    throw;
                }
            }

            public void Dispose()
            {
                bool changed;
                lock (_parent._locker)
                {
                    if (_isDisposed)
                    {
                        return;
                    }

                    try
                    {
                        if (_parent._lockCount == 1)
                        {
                            _parent.OnIsLockedChanging(false);
                        }
                    }
                    finally
                    {
                        // This sits in finally so the count still drops, and the handle is marked
                        // disposed, even when a Changing handler throws.
                        _parent._lockCount--;
                        _isDisposed = true;
                    }
                    changed = (_parent.LockCount == 0);
                }
                if (changed)
                {
                    _parent.OnIsLockedChanged(false);
                }
            }
        }
    }
}
