/*
 * Adds lazy, file-backed value handling to Accessor. CaptureValue loads the value once through
 * OnCaptureValue and caches it. ReleaseValue hands the value to OnReleaseValue and clears the
 * cache. Both saves pass the cached value, possibly null, to the subclass. All of these run under
 * the base LockContext. When DeleteFileOnFinalRelease is set, disposing queues a background
 * deletion of the file at FilePath.
 */
#region Using

using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.TaskManager;

#endregion Using

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract
{
    public abstract class FileAccessor<T> : Accessor<T>
        where T : class
    {
        private T _value;

        protected abstract T OnCaptureValue();

        protected abstract void OnReleaseValue(T value);

        protected abstract void OnSaveCopy(T value, string newName);

        protected abstract void OnSaveAs(T value, string fileName);

        protected FileAccessor(string filePath, T value, bool deleteFileOnFinalRelease)
        {
            // An empty path is rejected too, though the exception type is ArgumentNullException.
            if(string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            FilePath = filePath;
            _value = value;
            DeleteFileOnFinalRelease = deleteFileOnFinalRelease;
        }

        /// <summary>
        /// With no preloaded value, the first CaptureValue loads it from the file.
        /// </summary>
        protected FileAccessor(string filePath, bool deleteFileOnFinalRelease)
            : this(filePath, null, deleteFileOnFinalRelease)
        {
        }

        protected string FilePath { get; set; }

        #region IValueAccessor<T> members

        public sealed override T CaptureValue()
        {
            lock(LockContext)
            {
                // Repeated captures return the same instance until ReleaseValue runs.
                return _value ?? (_value = OnCaptureValue());
            }
        }

        public sealed override void ReleaseValue()
        {
            lock(LockContext)
            {
                // Releasing when nothing is captured, including a second release in a row, throws
                // InvalidOperationException.
                if(_value == null)
                {
                    throw new InvalidOperationException(NonLocalizableStrings.ValueIsNotCaptured);
                }

                OnReleaseValue(_value);

                _value = null;
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            try
            {
                // When the file is kept or the accessor is already disposed, only the base Dispose
                // runs, through the finally block.
                if(IsDisposed || !DeleteFileOnFinalRelease)
                {
                    return;
                }

                lock(LockContext)
                {
                    if(!string.IsNullOrEmpty(FilePath))
                    {
                        // Deletion is only queued, so the file may still exist when Dispose
                        // returns.
                        TryDeleteAsync(FilePath);
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public sealed override void SaveCopy(string newPath)
        {
            lock(LockContext)
            {
                // _value is null when nothing is captured, so OnSaveCopy and OnSaveAs receive null
                // in that case.
                OnSaveCopy(_value, newPath);
            }
        }

        public sealed override void SaveAs(string fileName)
        {
            lock(LockContext)
            {
                OnSaveAs(_value, fileName);
            }
        }

        #endregion IValueAccessor<T> members

        protected void TryDeleteAsync(string filePath)
        {
            // Runs on the thread pool: up to 3 attempts, with a 5000 ms wait after each failed one
            // (see GenericTasks.TryToDeleteFile).
            BackgroundTaskManager.QueueBackgroundTask<string, int, int>(
                GenericTasks.TryToDeleteFile,
                filePath,
                3,
                5000);
        }

        /// <summary>
        /// Settable by subclasses, so DeviceEpisodeFileAccessor.OnSaveAs can stop the newly saved
        /// file from being deleted.
        /// </summary>
        protected bool DeleteFileOnFinalRelease
        {
            get;
            set;
        }
    }
}
