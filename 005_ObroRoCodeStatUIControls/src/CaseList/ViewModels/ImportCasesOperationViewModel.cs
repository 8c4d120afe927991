using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStat.UI.Controls.Utils;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.ZalleNo;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    /// <summary>
    /// This operation will import a batch of one or more cases,
    /// reporting the total and current file progress to the user.
    /// </summary>
    public sealed class ImportCasesOperationViewModel : IterativeCancelableOperationViewModel<FileInfo>
    {
        /// <summary>
        /// Supplies the database name for the log messages.
        /// </summary>
        private readonly IDatabaseRepositorySession _databaseRepositorySession;
        /// <summary>
        /// keep track of imported files so that they can be deleted afterwards if the
        /// user so desires.
        /// </summary>
        private readonly List<FileInfo> _importedFiles;

        /// <summary>
        /// filesToImport are the items the base operation iterates, and progress is reported
        /// against their count.
        /// </summary>
        public ImportCasesOperationViewModel(IRootContext rootContext, IDatabaseRepositorySession databaseRepositorySession, IEnumerable<FileInfo> filesToImport)
            : base(rootContext, LocalizableCaseListStrings.CasesImportingOperationLabel, filesToImport)
        {
            if (databaseRepositorySession == null)
            {
                throw new ArgumentNullException("databaseRepositorySession");
            }
            _databaseRepositorySession = databaseRepositorySession;

            // enable dialog checkbox for the user to choose to delete the imported files afterwards
            ShowGenericOption = true;
            // Note that we ignore the value of the Generic Option until the user
            // has compeletly finished the operation both because the user might
            // cancel log midway and because the generic option controls need to be disabled
            // while the operation is in process (which is impossible to do unless the ViewModel
            // waits until the action has been completed.

            _importedFiles = new List<FileInfo>();
        }

        /// <summary>
        /// Formats the progress string displayed to the user; called every iteration.
        /// </summary>
        /// <param name="currentItem">Current item being procesed</param>
        /// <param name="totalItems">The total number of items processed</param>
        /// <returns>The formatted string</returns>
        protected override string FormatProgressString(int currentItem, int totalItems)
        {
            return string.Format(LocalizableCaseListStrings.CasesImportingProgressFormatString, currentItem, totalItems);
        }

        /// <summary>
        /// Opens the SYSALIO file (from a copy, deleted again when it is closed) and imports its case into the
        /// database. A case that is already there is discarded. The file is kept for the optional deletion.
        /// </summary>
        protected override void RunIteration(FileInfo target, Dispatcher dispatcher)
        {
            using (SYSALIOFile sysalioFile = SYSALIOFile.CopyAndOpen(target.FullName, true, true))
            using (ICaseFileRepositorySession session = new CaseFileRepository(null).OpenCase(dispatcher, sysalioFile.CaseFile, true, true, true))
            {
                bool isDuplicate = !_databaseRepositorySession.ImportCase(session.CaseEntity);
                LogImportCasesOperation(target.Name, isDuplicate);
            }

            _importedFiles.Add(target);
        }

        /// <summary>
        /// The base handling runs first, then the checkbox value is acted on.
        /// </summary>
        protected override void ProcessGenericOption()
        {
            base.ProcessGenericOption();

            // delete the temp files if the checkbox to delete them was wrangled by the user
            if (GenericOptionValue)
            {
                // Deletion runs as its own operation. Only the files recorded in _importedFiles by
                // this point are handed to it.
                DeleteImportedFilesOperationViewModel deleteSourceFilesOperationViewModel = new DeleteImportedFilesOperationViewModel(RootContext, _importedFiles);
                deleteSourceFilesOperationViewModel.StartOperation();
            }
        }

        public override string GenericOptionLabel
        {
            get
            {
                // Caption for the checkbox enabled through ShowGenericOption in the constructor.
                return LocalizableCaseListStrings.DeleteImportedFiles;
            }
        }

        /// <summary>
        /// Duplicates get the discarded message and other files get the imported message. Both name
        /// the file and the target database, and both are logged at info level in the General
        /// category.
        /// </summary>
        private void LogImportCasesOperation(string fileName, bool isDuplicate)
        {
            string message;
            if (isDuplicate)
            {
                message = string.Format(LocalizableCaseListStrings.CasesDiscardedLogMessageFormatString, fileName,
                                        _databaseRepositorySession.DatabaseName);
            }
            else
            {
                message = string.Format(LocalizableCaseListStrings.CasesImportingLogMessageFormatString, fileName,
                                        _databaseRepositorySession.DatabaseName);
            }
            // The logging service is looked up on each call rather than held in a field.
            IEventLoggingService ev = ApplicationWideServices.Lookup<IEventLoggingService>();
            ev.EventLogger.LogInfo(message, LogCategory.General);
        }
    }
}
