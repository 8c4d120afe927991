using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using ObroRo.SDK.CaseModel;

using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.SDK.Resources;
using ObroRo.SDK.CaseModel.DataModelProxy;
using ObroRo.SDK.Utils;

namespace ObroRo.SDK
{
    /// <summary>
    /// Represents a SYSALIO file contents.
    /// </summary>
    public class CaseAccessor : DisposableSdkObject, ICaseAccessor
    {
        /// <summary>
        /// The file can be null only for a read-only accessor; the constructor enforces this.
        /// </summary>
        private readonly FileInfo _file;                                    // associated file or null if none associated
        private readonly CaseProxy _case;                                   // a case proxy of the actual case being accessed
        private SYSALIOFile _sysalio;                                               // the actual SYSALIO file
        private ICaseFileRepositorySession _repositorySession;           // DAL session for accessing and saving the associated case file

        public CaseAccessor(string filePath, bool openReadOnly)
            :this(new FileInfo(filePath), openReadOnly)
        {
            
        }

        public CaseAccessor(FileInfo file, bool openReadOnly)
            :this(file, null, openReadOnly, null)
        {

        }

        internal CaseAccessor(SYSALIOFile sysalio)
            :this(null, sysalio, true, null)
        {

        }

        /// <summary>
        /// An existing file or a SYSALIOFile must be given, and a writable accessor needs a file. A
        /// SYSALIOFile passed in is owned by this accessor and disposed with it.
        /// </summary>
        internal CaseAccessor(FileInfo file, SYSALIOFile sysalio, bool openReadOnly, Dispatcher sessionDispatcher)
        {
           
            if ((file == null || !file.Exists)
                    && sysalio == null)
            {
                throw new ArgumentException(LocalizableStrings.FileDoesNotExistsError, "file");
            }

            if (!openReadOnly && file == null)
            {
                throw new ArgumentException(NonLocalizableStrings.FileShouldBeAssociatedWithWritableAccessorError, "file");
            }

            try
            {
                _file = file;
                _sysalio = sysalio ?? SYSALIOFile.CopyAndOpen(file.FullName, openReadOnly, true);

                var dal = new CaseFileRepository();
                _repositorySession = dal.OpenCase(sessionDispatcher, _sysalio.CaseFile, openReadOnly, true, true);
                _repositorySession.CaseSaved += RepositorySession_OnCaseSaved;

                _case = new CaseProxy(_repositorySession.CaseEntity);

                // Runs last, after the session and case proxy exist.
                SysalioOriginatorInfo.SetSdkOriginator(_repositorySession);
            }
            catch
            {
                // Releases whatever was opened before the failure. Dispose copes with null fields,
                // and logging keeps a cleanup error from hiding the original exception.
                DebugHelper.LogExceptions(() => Dispose());
                throw;
            }
        }

        internal ICaseEntity DalCase
        {
            get { return _case.GetDalEntity<ICaseEntity>(); }
        }

        internal ICaseFileRepositorySession RepositorySession
        {
            get { return _repositorySession; }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!IsDisposed)
                {
                    if (disposing)
                    {
                        // Exchange ensures each resource is disposed only once, even if Dispose is
                        // called again or from two threads.
                        var repositorySession = Interlocked.Exchange(ref _repositorySession, null);
                        if (repositorySession != null)
                        {
                            // Unsubscribes before disposing so a late CaseSaved event cannot reach
                            // the handler.
                            repositorySession.CaseSaved -= RepositorySession_OnCaseSaved;
                            repositorySession.Dispose();
                        }
                        
                        // The SYSALIO is released after the session that was opened on its CaseFile.
                        var sysalio = Interlocked.Exchange(ref _sysalio, null);
                        if (sysalio != null)
                        {
                            sysalio.Dispose();
                        }
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region ICaseAccessor Members
        public ICase Case
        {
            get
            {
                EnsureNotDisposed();
                return _case; 
            }
        }

        public void Save()
        {
            EnsureNotDisposed();
            try
            {
                // The DAL read-only exception is wrapped so callers only deal with SDK exception
                // types.
                _repositorySession.CaseDataAccessor.SaveCase(DalCase, true);
            }
            catch (ZalleNo.Exceptions.CaseFileIsReadOnlyException exc)
            {
                throw new Exceptions.SysalioIsReadOnlyException(LocalizableStrings.SysalioIsReadOnlyError, exc);  
            }
        }

        /// <summary>
        /// Each save made by the session is written back to the associated file here.
        /// </summary>
        private void RepositorySession_OnCaseSaved(object sender, EventArgs e)
        {
            // Accessors built from a SYSALIOFile alone have no file to write to.
            if (_file == null)
            {
                throw new InvalidOperationException(); 
            }
            _sysalio.CaseFile.SaveCopyAs(_file.FullName, false);
        }

        public void SaveCopy(string filePath, bool overwriteIfExists){
            this.SaveCopy(new FileInfo(filePath), overwriteIfExists);
        }

        /// <summary>
        /// Builds a new SYSALIO from the current case with this application's originator info. The
        /// accessor's own SYSALIO and file are left untouched.
        /// </summary>
        public void SaveCopy(FileInfo file, bool overwriteIfExists)
        {
            EnsureNotDisposed();
            string name;
            Version version;
            Guid applicationGuid;

            SysalioOriginatorInfo.GetOriginatorInfo(out name, out applicationGuid, out version);

            var dal = new CaseFileRepository();
            var sysalio = dal.CreateSYSALIO(DalCase, name, applicationGuid, version);

            if (!overwriteIfExists)
            {
                //Refresh file information in case the file has been moved or deleted
                file.Refresh();
                // Exists is cached by FileInfo, hence the Refresh before checking.
                if (file.Exists)
                {
                    throw new IOException(LocalizableStrings.FileAlreadyExistsError);
                }
            }

            // The flag passed on is the inverse of overwriteIfExists.
            sysalio.SaveCopyAs(file.FullName, !overwriteIfExists);
        }
        #endregion
    }
}
