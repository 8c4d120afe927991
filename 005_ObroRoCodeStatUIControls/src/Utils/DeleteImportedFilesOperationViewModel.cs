using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;

namespace ObroRo.CodeStat.UI.Controls.Utils
{
    /// <summary>
    /// Deletes the source files of an import, one file an iteration. A file that is already gone, or
    /// that cannot be deleted, is reported in the operation log and the next file is taken.
    /// </summary>
    public sealed class DeleteImportedFilesOperationViewModel : IterativeCancelableOperationViewModel<FileInfo>
    {
        public DeleteImportedFilesOperationViewModel(IRootContext rootContext, IEnumerable<FileInfo> filesToDelete)
            : base(rootContext, LocalizableCaseListStrings.DeleteFilesOperationLabel, filesToDelete)
        {
        }

        protected override string FormatProgressString(int currentItem, int totalItems)
        {
            return string.Format(LocalizableCaseListStrings.FilesDeletingProgressFormatString, currentItem, totalItems);
        }

        protected override void RunIteration(FileInfo target, Dispatcher dispatcher)
        {
            target.Refresh();
            if (!target.Exists)
            {
                AddLogEntry(dispatcher, OperationLogMessageViewModel.MessageType.Warning,
                    string.Format(LocalizableCaseListStrings.CasesImportFileWasDeletedFormatString, target.FullName));
                return;
            }

            try
            {
                target.Delete();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                AddLogEntry(dispatcher, OperationLogMessageViewModel.MessageType.Warning,
                    string.Format(LocalizableCaseListStrings.CasesImportUnableToDeleteFileFormatString, target.FullName));
            }
        }
    }
}
