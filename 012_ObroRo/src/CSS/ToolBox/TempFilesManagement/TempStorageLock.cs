/*
 * Provides a machine-wide lock on a temporary storage, keyed by a storage id, using a named global
 * event as the marker. Whichever instance creates the event first holds the lock until it disposes
 * its handle. TryLock creates and keeps the event, Unlock and Dispose close it, and IsLocked
 * reports whether this instance holds one. A shared security object that grants everyone full
 * control lets processes under any account open the same name.
 */
using System;
using System.Globalization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.TempFilesManagement
{
    internal sealed class TempStorageLock : IDisposable
    {
        private readonly object _syncRoot;
        private readonly string _storageLockName;
        /// <summary>
        /// Null whenever this instance holds no lock. It is volatile so the fast checks made
        /// outside the lock in TryLock and Unlock see writes from other threads.
        /// </summary>
        private volatile EventWaitHandle _storageLock;
        private static readonly EventWaitHandleSecurity AllowEveryoneSecurity;

        static TempStorageLock()
        {
            // Security object has to be created this way due to bug in .Net:
            // http://stackoverflow.com/questions/1657624/win32exception-when-creating-a-global-mutex-using-a-eventwaithandlesecurity-in-n#answer-7742431
            var everyone = new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    EventWaitHandleRights.FullControl, AccessControlType.Allow);
            var security = new EventWaitHandleSecurity();
            security.AddAccessRule(everyone);
            AllowEveryoneSecurity = security;
        }

        public TempStorageLock(string storageId)
        {
            if (String.IsNullOrWhiteSpace(storageId))
            {
                // Empty or whitespace ids are rejected with the same exception type as null.
                throw new ArgumentNullException("storageId");
            }

            _syncRoot = new object();
            // The id is trimmed and upper-cased, so " abc" and "ABC" name the same lock in every
            // process.
            _storageLockName = String.Format(CultureInfo.InvariantCulture, 
                @"Global\Event_TempStorageLock_76FD2817-C309-4162-A43E-009904C7EF03__StorageID_{0}",
                storageId.Trim().ToUpperInvariant());
        }

        /// <summary>
        /// Gets whether a storage lock is currently active.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _storageLock != null;
            }
        }

        /// <summary>
        /// Creates a storage lock.
        /// </summary>
        public void Lock()
        {
            var isSuccess = TryLock();
            if (!isSuccess)
            {
                throw new TempStorageLockException(String.Format(CultureInfo.InvariantCulture, 
                    NonLocalizableStrings.CannotLockStorageErrorFormatString, _storageLockName));
            }
        }

        /// <summary>
        /// Tries to create a storage lock.
        /// </summary>
        public bool TryLock()
        {
            // Locking again while this instance already holds the lock succeeds without creating
            // another handle.
            if (_storageLock != null)
            {
                return true;
            }

            lock (_syncRoot)
            {
                if (_storageLock != null)
                {
                    // Another thread has managed to lock and obtain a _storageLock.
                    return true;
                }

                bool createdNew;
                // createdNew is false when an event of this name already exists, meaning another
                // holder, possibly in another process, owns the lock. The handle just opened is
                // then closed so this instance does not keep the name alive.
                var storageLock = new EventWaitHandle(false, EventResetMode.ManualReset, _storageLockName, out createdNew, AllowEveryoneSecurity);
                if (createdNew)
                {
                    _storageLock = storageLock;
                }
                else
                {
                    storageLock.Dispose();
                }
                // Returning createdNew makes the call fail at once, not wait, when the lock is
                // held elsewhere.
                return createdNew;
            }
        }

        /// <summary>
        /// Releases the storage lock.
        /// </summary>
        public void Unlock()
        {
            if (_storageLock == null)
            {
                return;
            }

            lock (_syncRoot)
            {
                // Rechecked under the lock so that two threads unlocking at once dispose the
                // handle only once.
                if (_storageLock != null)
                {
                    _storageLock.Dispose();
                    _storageLock = null;
                }
            }
        }
        
        /// <summary>
        /// Implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            Unlock();
        }
    }

    /// <summary>
    /// Represents an exception occured while attempting to lock or unlock a temporary storage.
    /// </summary>
    public class TempStorageLockException : ToolBox.Exceptions.ResuscitationSuiteException
    {
        private const int ExceptionHResult = unchecked((int)0xA0000005); // customer error, application error, facility code = 0, exeption code = 5

        public TempStorageLockException()
        {
            HResult = ExceptionHResult;
        }

        public TempStorageLockException(string message)
            : base(message)
        {
            HResult = ExceptionHResult;
        }

        public TempStorageLockException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = ExceptionHResult;
        }
    }
}
