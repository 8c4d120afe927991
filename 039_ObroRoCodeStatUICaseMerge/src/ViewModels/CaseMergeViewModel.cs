using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.UI.CaseMerge.Model;

namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    // This partial class defines fields, properties, and methods required by the platform for view models.
    public partial class CaseMergeViewModel : ViewModelBase
    {
        #region Constants and Fields

        private WizardPageViewModel _currentPage;

        private readonly CaseMergeSession _session;
        private bool? _mergeResult;
        private bool _isMergeInProgress;
        private readonly IRootContext _callerRootContext;
        private readonly UIPropertyBag _uiSettings;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a list of the wizard pages that are included in the case merge wizard.
        /// </summary>
        /// <value>A read-only list of the wizard pages that are included in the case merge wizard.</value>
        public ReadOnlyObservableCollection<WizardPageViewModel> Pages { get; private set; }

        /// <summary>
        /// Gets or sets the page that's currently shown in the case merge wizard.
        /// </summary>
        /// <value>The page that's currently shown in the case merge wizard.</value>
        public WizardPageViewModel CurrentPage
        {
            get
            {
                return _currentPage;
            }
            private set
            {
                // Re-assigning the same page returns early, so no change notice is raised and
                // IsCurrentPage is not toggled.
                if (Object.ReferenceEquals(value, _currentPage)) return;

                // Need to set IsCurrentPage to false for the page that's currently displayed.
                if (_currentPage != null)
                    _currentPage.IsCurrentPage = false;

                // The old page is cleared before the new one is flagged, so at most one page has
                // IsCurrentPage set to true.
                _currentPage = value;

                // Need to set IsCurrentPage to true for the page that will be displayed next.
                if (_currentPage != null)
                    _currentPage.IsCurrentPage = true;
                
                // This is raised after both flags change; IsOnLastPage depends on this property
                // name.
                NotifyPropertyChanged("CurrentPage");
            }
        }

        private int CurrentPageIndex
        {
            get
            {
                // This is -1 when CurrentPage is null or not in Pages.
                return this.Pages.IndexOf(this.CurrentPage);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current page is the last page in the case merge wizard.
        /// </summary>
        /// <value>True if the current page is the last page in the case merge wizard; otherwise, False.</value>
        [DependsOnProperty("CurrentPage")]
        public bool IsOnLastPage
        {
            get
            {
                int numberOfPages = this.Pages.Count;
                int indexOfLastPage = numberOfPages - 1;

                // With three pages the last index is 2, so this is true only on the complete page.
                // If Pages were empty, -1 would equal -1 and this would be true.
                return this.CurrentPageIndex == indexOfLastPage;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the merge successfully completed.
        /// </summary>
        /// <value>
        /// True if the merge successfully completed; False if the merge didn't complete.; Null if (yet) unspecified.
        /// </value>
        public bool? MergeResult
        {
            get
            {
                return _mergeResult;
            }
            set
            {
                // This stays null until a merge started by Next on the last page succeeds, or Cancel sets it.
                ChangeNullableProperty<bool>("MergeResult", ref _mergeResult, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a merge operation is in progress.
        /// </summary>
        /// <value>True if a merge operation is in progress; otherwise, False.</value>
        public bool IsMergeInProgress
        {
            get
            {
                return _isMergeInProgress;
            }
            set
            {
                ChangeValueProperty<bool>("IsMergeInProgress", ref _isMergeInProgress, value);
            }
        }

        /// <summary>
        /// Gets the UI settings bag.
        /// </summary>
        /// <value>The UI settings bag.</value>
        public UIPropertyBag UISettings
        {
            get
            {
                return _uiSettings;
            }
        }

        #endregion Properties

        #region Events

        public event EventHandler CasesMerged;

        private void InvokeCasesMerged()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var handler = CasesMerged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        #endregion Events

        #region Commands

        #region MovePreviousCommand

        /// <summary>
        /// Gets a command that, when executed, moves to the previous page in the case merge wizard.
        /// </summary>
        /// <value>A command that, when executed, moves to the previous page in the case merge wizard.</value>
        public ICommand MovePreviousCommand { get; private set; }

        /// <summary>
        /// Returns whether or not <see cref="MoveToPreviousPage" /> can be executed.
        /// </summary>
        /// <returns>True if <see cref="MoveToPreviousPage" /> can be executed; False, otherwise.</returns>
        private bool CanMoveToPreviousPage()
        {
            // This is false on the first page and when CurrentPageIndex is -1.
            return this.CurrentPageIndex > 0;
        }

        /// <summary>
        /// Moves to the previous page in the case merge wizard.
        /// </summary>
        private void MoveToPreviousPage()
        {
            if (this.CanMoveToPreviousPage())
            {
                this.CurrentPage = this.Pages[this.CurrentPageIndex - 1];
            }
        }

        #endregion MovePreviousCommand

        #region MoveNextCommand

        /// <summary>
        /// Gets a command that, when executed, moves to the next page in the case merge wizard.
        /// </summary>
        /// <value>A command that, when executed, moves to the next page in the case merge wizard.</value>
        public ICommand MoveNextCommand { get; private set; }

        /// <summary>
        /// Returns whether or not <see cref="MoveToNextPage" /> can be executed.
        /// </summary>
        /// <returns>True if <see cref="MoveToNextPage" /> can be executed; False, otherwise.</returns>
        private bool CanMoveToNextPage()
        {
            // On the last page this check also decides whether the merge may start.
            return this.CurrentPage != null && this.CurrentPage.IsValid();
        }

        /// <summary>
        /// Moves to the next page in the case merge wizard.
        /// </summary>
        private void MoveToNextPage()
        {
            if (this.CanMoveToNextPage())
            {
                // On any page but the last, Next only advances; on the last page it runs the merge
                // instead.
                if (this.CurrentPageIndex < this.Pages.Count - 1)
                {
                    this.CurrentPage = this.Pages[this.CurrentPageIndex + 1];
                }
                else
                {
                    // The merge runs inside a blocking operation that cannot be cancelled, with
                    // its own titles for progress and for failure.
                    var mergeCasesOperationViewModel = new NonCancellableBlockingOperationViewModel(_callerRootContext, 
                        LocalizableStrings.MergeCasesOperationTitle, LocalizableStrings.MergeCasesOperationFailedTitle,
                        dispatcher =>
                            {
                                _session.Merge();
                                // This is raised only if Merge returned without throwing.
                                InvokeCasesMerged();
                            }, () => this.MergeResult = true);

                    try
                    {
                        // The handler is subscribed before starting, so an operation that finishes
                        // immediately still clears IsMergeInProgress.
                        mergeCasesOperationViewModel.Finished += (s, e) => IsMergeInProgress = false;

                        this.IsMergeInProgress = true;
                        mergeCasesOperationViewModel.StartOperation();
                    }
                    // Make sure to set IsMergeInProgress = false if the initial StartOperation call resulted in an exception being thrown.
                    catch
                    {
                        this.IsMergeInProgress = false;
                        // A bare throw rethrows the same exception with its original stack trace
                        // after the flag is cleared.
                        throw;
                    }
                }
            }
        }

        #endregion MoveNextCommand

        #region CancelCommand

        /// <summary>
        /// Gets a command that, when executed, cancels the merge.
        /// </summary>
        /// <value>A command that, when executed, cancels the merge.</value>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Cancels the merge.
        /// </summary>
        private void CancelMerge()
        {
            // This only records the outcome; it does not touch the session or the current page.
            this.MergeResult = false;
        }

        #endregion CancelCommand

        #endregion Commands
    }
}
