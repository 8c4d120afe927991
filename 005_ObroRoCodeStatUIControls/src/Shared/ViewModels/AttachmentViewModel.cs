/*
 * Wraps one case attachment entity for the attachments pane. It exposes the name, note, size,
 * modification time and internal revision, and lets the user edit the note in a blocking text
 * editor popup. The constructor subscribes to the entity's Changed event and Dispose unsubscribes.
 * Each change raises only EntityInternalRevision, on which the other properties are marked with
 * DependsOnProperty. An edited note is either written straight to the entity or, when the parent
 * locks and saves immediately, applied to a reloaded, locked copy of the case inside a blocking
 * operation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public class AttachmentViewModel : ChildAsyncViewModel
    {
        private readonly ICaseProvider _caseProvider;
        private readonly AttachmentsPaneViewModel _parent;

        private readonly ICaseAttachmentEntity _attachment;

        public AttachmentViewModel(IRootContext rootContext, AttachmentsPaneViewModel parent,
            ICaseAttachmentEntity attachment, ICaseProvider caseProvider)
            : base(rootContext)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            if (attachment == null)
                throw new ArgumentNullException("attachment");

            // caseProvider is required only in lock-and-save mode; otherwise null is accepted.
            if (parent.LockAndSaveChangesImmediately && caseProvider == null)
                throw new ArgumentNullException("caseProvider");

            _parent = parent;
            _caseProvider = caseProvider;
            _attachment = attachment;

            _attachment.Changed += Attachment_OnChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            // The finally block runs the base disposal even if unsubscribing throws.
            try
            {
                if (disposing && _attachment != null)
                {
                    _attachment.Changed -= Attachment_OnChanged;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region ViewNotesCommand

        private DelegateCommand _viewNotesCommand;

        public System.Windows.Input.ICommand ViewNotesCommand
        {
            get
            {
                // Created once on first access. Execution goes through HandleExceptions, and
                // CanViewNotes controls whether the command is enabled.
                return _viewNotesCommand ?? (_viewNotesCommand = new DelegateCommand(
                    () => HandleExceptions(ViewNotes), CanViewNotes));
            }
        }

        /// <summary>
        /// Blocked while async tasks run or another blocking popup is shown.
        /// </summary>
        private bool CanViewNotes()
        {
            // remark: enable editing notes even if IsReadOnlyMode

            return !AsyncTaskManager.HasRunningTasks
                && !RootContext.HasBlockingPopup;
        }

        private void ViewNotes()
        {
            // Re-checked here because the state may have changed after the command was enabled.
            if (!CanViewNotes())
                throw new InvalidOperationException();

            // The editor is read-only when the parent is in read-only mode, so the note can still
            // be viewed then.
            TextEditorViewModel notesViewer = new TextEditorViewModel(
                _parent.IsReadOnlyMode, TextEditorFlags.None, _attachment.Note,
                LocalizableSharedStrings.AttachmentViewModelNotesEditorTitle);

            // The lambdas capture notesViewer so each handler removes the right popup.
            notesViewer.EditingCompleted += (s, e) => NotesViewer_OnEditingCompleted(notesViewer);
            notesViewer.EditingCanceled += (s, e) => NotesViewer_OnEditingCanceled(notesViewer);

            RootContext.EnqueueBlockingPopupViewModel(notesViewer);
        }

        private void NotesViewer_OnEditingCompleted(TextEditorViewModel sender)
        {
            RootContext.RemoveBlockingPopupViewModel(sender);

            // The comparison uses the trimmed text, so whitespace-only edits do nothing. Example:
            // the note is "abc" and the editor holds "abc  ", so nothing is saved.
            string newNote = sender.Text.Trim();
            if (_attachment.Note == newNote)
                return;

            if (_parent.LockAndSaveChangesImmediately)
            {
                // The operation reloads the case as writable with a lock and finds the attachment
                // by persistent id, because this view model's entity is not the reloaded copy.
                // Only attachments with a non-empty persistent id can match, and SingleOrDefault
                // throws if two of them share the id.
                NonCancellableBlockingOperationViewModel operation = new NonCancellableBlockingOperationViewModel(
                    RootContext,
                    LocalizableSharedStrings.CaseAttachmentSavingOperationLabel,
                    LocalizableSharedStrings.CaseAttachmentSavingOperationFailedLabel,
                    dispatcher =>
                    {
                        // replace original reference by a new one (it'll be updated correctly)

                        using (var refCountedCase = _caseProvider.ReloadCase(dispatcher, EntityLoadMode.WritableWithLock))
                        {
                            ICaseDataAccessor accessor = refCountedCase.Value.RepositorySession.CaseDataAccessor;

                            try
                            {
                                // locate attachment having given ID

                                ICaseAttachmentEntity attachment =

                                    refCountedCase.Value
                                    .Attachments
                                    .SingleOrDefault(x => x.Id.IsPersistentIdEmpty() == false
                                        && x.Id.Persistent == _attachment.Id.Persistent);

                                if (attachment != null)
                                {
                                    // modify its note

                                    attachment.Note = newNote;
                                    accessor.SaveCase(refCountedCase.Value, true);
                                }
                                else
                                {
                                    // When no match is found, a warning is shown and no note is
                                    // written.
                                    OnStatusDisplay(string.Format(LocalizableSharedStrings.AttachmentViewModelAttachmentNotFoundFormatString,
                                            _attachment.DisplayedFileName), MessageBoxImage.Warning);
                                }

                            }
                            finally
                            {
                                // Runs in finally, so the lock is released even when the save
                                // throws.
                                accessor.UnlockCase(refCountedCase.Value);
                            }
                        }
                    });

                operation.StartOperation();
            }
            else
            {
                // Without lock-and-save, only the in-memory entity changes; nothing is saved here.
                _attachment.Note = newNote;
            }
        }

        private void NotesViewer_OnEditingCanceled(TextEditorViewModel sender)
        {
            RootContext.RemoveBlockingPopupViewModel(sender);
        }

        #endregion ViewNotesCommand

        #region Overrides of Object

        public override string ToString()
        {
            // Returns the displayed file name, the same value as Name.
            return Name;
        }

        #endregion

        #region EntityInternalRevision

        public long EntityInternalRevision
        {
            get { return _attachment.InternalRevision; }
        }

        private void Attachment_OnChanged(object sender, ChangedEventArgs e)
        {
            // Any entity change raises this one notification; the dependent properties rely on it
            // to refresh.
            NotifyPropertyChanged("EntityInternalRevision");
        }

        #endregion

        #region AttachmentEntity

        public ICaseAttachmentEntity AttachmentEntity
        {
            get { return _attachment; }
        }

        #endregion

        #region Name

        [DependsOnProperty("EntityInternalRevision")]
        public string Name
        {
            get
            {
                return _attachment.DisplayedFileName;
            }

            // Writes straight to the entity without locking or saving, in either mode.
            set
            {
                if (_attachment.DisplayedFileName == value)
                    return;

                _attachment.DisplayedFileName = value;
                NotifyPropertyChanged("Name");
            }
        }

        #endregion

        #region Notes

        [DependsOnProperty("EntityInternalRevision")]
        public string Notes
        {
            get
            {
                return _attachment.Note;
            }
        }

        #endregion

        #region Size

        [DependsOnProperty("EntityInternalRevision")]
        public long Size
        {
            get
            {
                return _attachment.FileSize;
            }
        }

        #endregion

        #region Modified

        [DependsOnProperty("EntityInternalRevision")]
        public DateTime Modified
        {
            get
            { 
                return _attachment.FileModificationTime;
            }
        }

        #endregion Modified
    }
}
