using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.IO;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// Defines progress data handler attaching files to a case as "local files" from user's computer.
    /// </summary>
    public sealed class AddCasesAttachmentsOperationViewModel
        : IterativeCancelableOperationViewModel<FileInfo>
    {
        private readonly ICaseAttachmentList _attachments;
        private readonly bool _saveChangesImmediately;

        /// <summary>
        /// When saveChangesImmediately is true, the whole parent case is saved after each file is
        /// attached.
        /// </summary>
        public AddCasesAttachmentsOperationViewModel(
            IRootContext rootContext,
            ICaseAttachmentList attachments,
            IEnumerable<FileInfo> filesToAttach,
            bool saveChangesImmediately)
            : base(rootContext,
                LocalizableSharedStrings.CaseAttachmentAddingOperationLabel,
                filesToAttach)
        {
            if (attachments == null)
                throw new ArgumentNullException("attachments");

            _attachments = attachments;
            _saveChangesImmediately = saveChangesImmediately;
        }

        /// <summary>
        /// Provides progress string that is used by this operation.
        /// </summary>
        /// <param name="currentItem">Number of current item.</param>
        /// <param name="totalItems">Maximum number of items.</param>
        /// <returns>Formatted string.</returns>
        protected override string FormatProgressString(int currentItem, int totalItems)
        {
            // For the third of ten files the format receives 3 and 10.
            return string.Format(LocalizableSharedStrings.AttachingFilesProgressFormatString,
                                 currentItem, totalItems);
        }

        /// <summary>
        /// Attaches one file per iteration. The editing scope is closed before the save, so the
        /// save sees the finished attachment.
        /// </summary>
        protected override void RunIteration(FileInfo target, Dispatcher dispatcher)
        {
            // avoid modifying CaseEntity instance directly

            ICaseAttachmentEntity attachment;
            using (_attachments.ParentCase.EntityTreeManager.StartEditing())
            {
                // remark: this may throw exception in case that file cannot be read

                attachment = _attachments.CreateNew();
                attachment.SetAttachmentFromFile(target.FullName, true, false, false);
            }

            if (_saveChangesImmediately)
            {
                _attachments.RepositorySession
                    .CaseDataAccessor.SaveCase(_attachments.ParentCase, true);
            }

            // Sorting after every file keeps the list ordered after each addition, not only at the
            // end.
            _attachments.Sort();
        }
    }
}
