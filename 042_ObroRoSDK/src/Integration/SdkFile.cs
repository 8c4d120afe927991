using System;
using System.IO;
using ObroRo.ZalleNo;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.ImportingService.Common;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    ///     Describes the case file found by importing directory monitoring service or
    ///     configured and provides access to basic import operations.
    /// </summary>
    internal class SdkFile : ISdkFile
    {
        private readonly FileInfo _file;
        private readonly DirectoryInfo _defaultDestinationDirectory;
        /// <summary>
        /// Upper-cased full path, captured once here. Equals, GetHashCode and the operators compare
        /// only this value, so "C:\Cases\A.xml" and "c:\cases\a.XML" are the same file. ToUpper
        /// uses the current culture. The value is not refreshed after Move.
        /// </summary>
        private readonly string _filePathUpper;
        private readonly CaseAccessorContext _caseAccessorContext;

        /// <summary>
        /// Used by the parameterless WaitForUploadComplete, and so by every edit, move and delete.
        /// Five seconds is passed on as 5000 ms.
        /// </summary>
        private static readonly TimeSpan DefaultUploadCompleteTimeout = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Both arguments are required. Nothing here checks that the file or the directory exists.
        /// </summary>
        public SdkFile(FileInfo file, DirectoryInfo defaultDestinationDirectory)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            if (defaultDestinationDirectory == null)
            {
                throw new ArgumentNullException("defaultDestinationDirectory");
            }
            // Save object state
            this._file = file;
            this._defaultDestinationDirectory = defaultDestinationDirectory;
            this._filePathUpper = this._file.FullName.ToUpper();
            
            // Save information about case accessor that gives chance to
            // perform move after update
            this._caseAccessorContext = new CaseAccessorContext();
        }

        #region ISdkFile Members

        /// <summary>
        ///     Opens the case for editing
        /// </summary>
        /// <returns>
        ///     Opened case accessor for adding patient and event information
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        ///     The exception raised if case file is not accessible for editing. 
        ///     For example, it is still being uploaded from device (timeout elapsed),
        ///     or it is already editing.
        /// </exception>
        /// <remarks>
        ///     Opened accessor should be closed after editing using 
        ///     ICaseAccessor::Close method. Otherwise case file remains locked and
        ///     other operation attempts raise exception.
        /// </remarks>
        public ICaseAccessor EditAndMove()
        {
            return EditAndMove(GetDefaultDestinationPath());
        }

        /// <summary>
        /// Default directory plus the file's own name. For example, "D:\Out" and "case1.xml" give
        /// "D:\Out\case1.xml".
        /// </summary>
        private string GetDefaultDestinationPath()
        {
            return Path.Combine(_defaultDestinationDirectory.FullName, _file.Name);
        }

        /// <summary>
        ///     Opens the case for editing and automatically moves it to
        ///     targetPath when the editing changes are saved and case is closed
        ///     for editing.
        /// </summary>
        /// <param name="targetPath">
        ///     The destination location.
        /// </param>
        /// <returns>
        ///     Opened case accessor for adding patient and event information.
        /// </returns>
        public ICaseAccessor EditAndMove(string targetPath)
        {
            // The lock covers both the check in PrepareForEditing and the recording of the new
            // accessor. Two callers therefore cannot both see no open accessor and both open the
            // file.
            lock (_caseAccessorContext.SyncRoot)
            {
                PrepareForEditing();

                // Open case file
                var caseAccessor = new CaseAccessor(_file, false);

                // Initiate move on editing close only if everything goes fine
                try
                {
                    SetCaseAccessorContext(caseAccessor, targetPath);
                }
                catch
                {
                    // The context is cleared before disposing. This removes any handler
                    // SetCaseAccessorContext had attached, so this Dispose cannot start the
                    // post-edit move. The bare throw then rethrows the original exception.
                    DebugHelper.LogExceptions(() => SetCaseAccessorContext(null/*case accessor*/, null/*destination path*/));
                    DebugHelper.LogExceptions(caseAccessor.Dispose);
                    throw;
                }

                return caseAccessor;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException while an accessor from EditAndMove is still open, or
        /// when the file is not released within the wait timeout. It then clears the read-only
        /// attribute so the following open, MoveTo or Delete is not refused for that reason.
        /// Callers hold SyncRoot.
        /// </summary>
        private void PrepareForEditing()
        {
            // Check whether another case file is in editing right now 
            if (_caseAccessorContext.Accessor != null || !WaitForUploadComplete())
            {
                throw new InvalidOperationException(LocalizableStrings.CaseFileIsEditingError);
            }

            // Remove 'readonly' attribute if necessary
            _file.ClearReadOnlyFlag();
        }

        /// <summary>
        /// Replaces the editing context. Handlers are detached from the previous accessor and
        /// session first, so their late events cannot touch the new context. Passing null clears
        /// the context, which means no edit is in progress. Taking the lock again here is allowed
        /// because Monitor locks are reentrant.
        /// </summary>
        private void SetCaseAccessorContext(CaseAccessor accessor, string targetPath)
        {
            lock (_caseAccessorContext.SyncRoot)
            {
                if (_caseAccessorContext.Accessor != null)
                {
                    _caseAccessorContext.Accessor.Disposed -= CaseAccessor_OnDisposed;
                }
                if (_caseAccessorContext.RepositorySession != null)
                {
                    _caseAccessorContext.RepositorySession.CaseSaved -= CaseAccessor_OnCaseSaved;
                }
                // Reset on every replacement, so a save from an earlier session never moves the
                // file.
                _caseAccessorContext.IsSaved = false;
                _caseAccessorContext.TargetPath = targetPath;
                if (accessor != null)
                {
                    _caseAccessorContext.Accessor = accessor;
                    _caseAccessorContext.RepositorySession = accessor.RepositorySession;
                    _caseAccessorContext.RepositorySession.CaseSaved += CaseAccessor_OnCaseSaved;
                    _caseAccessorContext.Accessor.Disposed += CaseAccessor_OnDisposed;
                }
                else
                {
                    _caseAccessorContext.Accessor = null;
                    _caseAccessorContext.RepositorySession = null;
                }
            }
        }

        /// <summary>
        /// Runs when the accessor is disposed, that is, when editing is closed.
        /// </summary>
        public void CaseAccessor_OnDisposed(object sender, EventArgs e)
        {
            lock (_caseAccessorContext.SyncRoot)
            {
                // Both values are read before clearing, because clearing resets them.
                var isSaved = _caseAccessorContext.IsSaved;
                var targetPath = _caseAccessorContext.TargetPath;
                // Must come before Move. Move calls PrepareForEditing, which throws while an
                // accessor is still recorded.
                SetCaseAccessorContext(null/*case accessor*/, null/*destination path*/);
                // Closing without a save leaves the file where it is.
                if (isSaved)
                {
                    Move(targetPath);
                }
            }
        }

        /// <summary>
        /// Only sets a flag. The file is still open, so the move waits until the accessor is
        /// disposed.
        /// </summary>
        public void CaseAccessor_OnCaseSaved(object sender, EventArgs e)
        {
            // Indicate that case has been saved and it is to be moved on case accessor dispose
            lock (_caseAccessorContext.SyncRoot)
            {
                _caseAccessorContext.IsSaved = true;
            }
        }
        
        /// <summary>
        ///     Moves case file to its default destination
        /// </summary>
        public void Move()
        {
            Move(GetDefaultDestinationPath());
        }

        /// <summary>
        ///     Moves the case file to destination indicated by targetPath.
        /// </summary>
        /// <param name="targetPath">
        ///     Path to file or directory within file system to move to.
        /// </param>
        public void Move(string targetPath)
        {
            lock (_caseAccessorContext.SyncRoot)
            {
                // Same preconditions as editing: throws while an accessor is open or the upload
                // has not finished.
                PrepareForEditing();
                // FileInfo.MoveTo points this FileInfo at the new location, so FileInfo and Exists
                // follow the file. Equality keeps using the path captured at construction.
                this._file.MoveTo(Directory.Exists(targetPath) ? Path.Combine(targetPath, this._file.Name) : targetPath);
            }
        }

        /// <summary>
        /// Waits for case file release by import service
        /// </summary>
        /// <returns>
        /// true - case has been released within wait timeout; false - otherwise
        /// </returns>
        public bool WaitForUploadComplete()
        {
            return WaitForUploadComplete(DefaultUploadCompleteTimeout);
        }

        /// <summary>
        /// Waits for case file release by import service
        /// </summary>
        /// <param name="timeout">
        /// The timeout to wait for case file release
        /// </param>
        /// <returns>
        /// true - case has been released within wait timeout; false - otherwise
        /// </returns>
        public bool WaitForUploadComplete(TimeSpan timeout)
        {
            // TotalMilliseconds is truncated to int; for example, 2.7 ms becomes 2.
            return this._file.WaitForAccess((int)timeout.TotalMilliseconds);
        }

        /// <summary>
        ///     Gets the value indicating whether the case still exists in file system.
        /// </summary>
        public bool Exists
        {
            get
            {
                // FileInfo caches its state, so Refresh is needed to see a move or delete made
                // since the last query.
                this._file.Refresh();
                return this._file.Exists;
            }
        }

        /// <summary>
        ///     Gets the information about located case file
        /// </summary>
        public FileInfo FileInfo
        {
            get { return this._file; }
        }

        /// <summary>
        ///     Deletes case file from file system
        /// </summary>
        public void Delete()
        {
            lock (_caseAccessorContext.SyncRoot)
            {
                // Refuses while an edit is open or the file is still being uploaded.
                PrepareForEditing();
                this._file.Delete();
            }
        }

        #endregion

        #region Special overrides

        /// <summary>
        ///     Performs comparison with another object considering that only
        ///     ISdkFile and System.String types are comparable.
        /// </summary>
        /// <param name="other">
        ///     The object to compare with this ISdkFile.
        /// </param>
        /// <returns>
        ///     true - if object passed is of ISdkFile type indicating the file 
        ///     identical to this one, or System.String which denotes identical
        ///     file path; false - otherwise
        /// </returns>
        public override bool Equals(object other)
        {
            // Requires an exact type match, so subclasses and other ISdkFile implementations never
            // compare equal.
            if (ReferenceEquals(other, null)
                || other.GetType() != typeof(SdkFile))
            {
                return false;
            }
            return Equals((SdkFile)other);
        }

        /// <summary>
        ///     Performs comparison with another instance of SdkFile class providing
        ///     typified approach.
        /// </summary>
        /// <param name="other">
        ///     The SDK file object to compare to.
        /// </param>
        /// <returns>
        ///     true - if object passed is of ISdkFile type indicating the file 
        ///     identical to this one; false - otherwise
        /// </returns>
        public bool Equals(SdkFile other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            return _filePathUpper == other._filePathUpper;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, because both use only _filePathUpper.
            return _filePathUpper.GetHashCode();
        }

        public static bool operator==(SdkFile left, SdkFile right)
        {
            // Two nulls compare equal here. A null left with a non-null right gives false; a null
            // right reaches Equals, which returns false.
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            return !ReferenceEquals(left, null)
                   && left.Equals(right);
        }

        public static bool operator != (SdkFile left, SdkFile right)
        {
            return !(left == right);
        }
        #endregion

        /// <summary>
        /// Every field is read and written under SyncRoot. A non-null Accessor means an edit is in
        /// progress. RepositorySession is kept so the CaseSaved handler can be removed later.
        /// </summary>
        private class CaseAccessorContext
        {
            public CaseAccessor Accessor;
            public ICaseFileRepositorySession RepositorySession;
            public bool IsSaved;
            public string TargetPath;
            public readonly object SyncRoot = new object();
        }
    }
}
