/*
 * View model for a pane that shows a case's comments as one merged text and lets the user add a
 * new comment. It subscribes to the comment list's Changed event and rebuilds the merged text on
 * every change. Update moves that subscription to a new list, and Dispose removes it. Adding a
 * comment runs through the async task manager: it reloads the case as writable with a lock,
 * creates and fills a comment entity inside an editing scope, saves, and unlocks even on failure.
 * When the task completes, the input text is cleared.
 */
using System;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using System.Windows.Input;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public class CommentsPaneViewModel : ChildAsyncViewModel
    {
        private readonly ICaseProvider _caseProvider;
        private ICaseCommentList _comments;
        private string _mergedCommentsText;
        private string _newCommentText;
        private DelegateCommand _addCommentCommand;

        public CommentsPaneViewModel(IRootContext rootContext, ICaseCommentList caseComments, ICaseProvider caseProvider = null)
            : base(rootContext)
        {
            if (caseComments == null)
            {
                throw new ArgumentNullException("caseComments");
            }

            // The parameter defaults to null but null throws, so every caller must pass a provider
            // explicitly.
            if (caseProvider == null)
            {
                throw new ArgumentNullException("caseProvider");
            }
            _caseProvider = caseProvider;

            // Update subscribes to the list and fills MergedCommentsText, so the pane has its text
            // right after construction.
            Update(caseComments);
        }

        public void Update(ICaseCommentList comments)
        {
            if (comments == null)
            {
                throw new ArgumentNullException("comments");
            }

            // Passing the same list again returns early, so a second subscription, which would
            // refresh twice per change, is never added.
            if (object.ReferenceEquals(_comments, comments))
            {
                return;
            }

            // Detaching from the old list stops it from refreshing this view model after the swap.
            if (_comments != null)
            {
                _comments.Changed -= this.Comments_OnChanged;
            }

            comments.Changed += this.Comments_OnChanged;
            _comments = comments;

            RefreshComments();
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            try
            {
                // The handler is detached only on explicit disposal; the finally block still runs
                // the base disposal if detaching throws.
                if (disposing)
                {
                    if (_comments != null)
                    {
                        _comments.Changed -= this.Comments_OnChanged;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void Comments_OnChanged(object sender, CodeStatDataModel.Events.ChangedEventArgs e)
        {
            RefreshComments();
        }

        private void RefreshComments()
        {
            MergedCommentsText = _comments.MergeAllCompact();
        }

        public ICommand AddCommentCommand
        {
            // The command is created once and asks CanAddNewComment whether it is enabled;
            // HandleExceptions wraps the call that starts the task.
            get { return _addCommentCommand ?? (_addCommentCommand = new DelegateCommand(() => HandleExceptions(AddNewCommentAsync), CanAddNewComment)); }
        }

        private void AddNewCommentAsync()
        {
            // The text is trimmed before the task starts, so the task saves this snapshot; for
            // example "  fix  " is saved as "fix".
            string commentText = NewCommentText.Trim();
            AsyncTaskManager.RunAsyncTask(
                dispatcher => {
                    // The delegate receives a dispatcher that is handed to ReloadCase, and the
                    // using block disposes the reloaded case holder afterwards.
                    using (var casePp = _caseProvider.ReloadCase(dispatcher, EntityLoadMode.WritableWithLock))
                    {
                        var dataAccessor = casePp.Value.RepositorySession.CaseDataAccessor;
                        try
                        {
                            ICaseCommentEntity commentEntity;
                            // All entity changes happen inside the editing scope, which closes
                            // before SaveCase runs.
                            using (casePp.Value.EntityTreeManager.StartEditing())
                            {
                                commentEntity = casePp.Value.Comments.CreateNew();
                                commentEntity.DateTime = DateTime.Now;
                                commentEntity.UserName = casePp.Value.RepositorySession.UserFullName;
                                commentEntity.CommentText = commentText;
                            }
                            dataAccessor.SaveCase(casePp.Value, true);
                        }
                        finally
                        {
                            // Unlocking in finally releases the lock taken by WritableWithLock
                            // even if creating or saving the comment fails.
                            dataAccessor.UnlockCase(casePp.Value);
                        }
                    }
                },
                () => { NewCommentText = string.Empty; },
                null, true, false);
        }

        private bool CanAddNewComment()
        {
            // The command is enabled only when the repository is writable, no async task is
            // running (so adds never overlap), and the trimmed text is non-empty; "   " gives
            // length 0 and disables it.
            return !IsReadOnlyMode
                && AsyncTaskManager.HasRunningTasks == false
                && ((NewCommentText ?? string.Empty).Trim().Length > 0);
        }

        #region Presentation props

        /// <summary>
        /// The value is read through the current list's repository session on each access, so it
        /// follows whichever list Update last received.
        /// </summary>
        public bool IsReadOnlyMode { get { return !_comments.RepositorySession.IsRepositoryWritable(); } }

        public string MergedCommentsText
        {
            get { return _mergedCommentsText; }
            set { ChangeRefProperty("MergedCommentsText", ref _mergedCommentsText, value); }
        }

        public string NewCommentText
        {
            get { return _newCommentText; }
            set { ChangeRefProperty("NewCommentText", ref _newCommentText, value); }
        }

        #endregion
    }
}
