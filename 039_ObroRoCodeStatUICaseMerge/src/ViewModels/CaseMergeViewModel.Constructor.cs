using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.UI.CaseMerge.Model;
using ObroRo.CodeStat.Presentation.Resources;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;

namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    // This partial class defines constructors and related methods for this view model.
    public partial class CaseMergeViewModel
    {
        #region Constructors

        /// <summary>
        /// All public constructors funnel through here. The case titles are not checked for null
        /// and go straight to the discrepancies page. hideSaveOptions reaches only the complete
        /// page, and only the constructor for a case not yet in the repository passes true.
        /// </summary>
        private CaseMergeViewModel(IRootContext callerRootContext, CaseMergeSession mergeSession, 
            string firstCaseTitle, string secondCaseTitle, UIPropertyBag uiSettings, bool hideSaveOptions = false)
        {
            // These checks run before any field or page is created, so a bad argument leaves
            // nothing half-built.
            if (callerRootContext == null)
                throw new ArgumentNullException("callerRootContext");
            
            if (mergeSession == null)
                throw new ArgumentNullException("mergeSession");

            if (uiSettings == null)
                throw new ArgumentNullException("uiSettings");

            // These fields must be assigned before the page list is built, because the pages read
            // _session and the UISettings property, which returns _uiSettings.
            _session = mergeSession;
            _callerRootContext = callerRootContext;
            _uiSettings = uiSettings;

            // Create and initialize the wizard pages that this view model supports.
            var pageList = new List<WizardPageViewModel> 
                              { 
                                  new WelcomePageViewModel(_session, UISettings.CreateSubBag("WelcomePage")),
                                  new ResolveDiscrepanciesPageViewModel(_session, firstCaseTitle, secondCaseTitle,
                                                                        UISettings.CreateSubBag("ResolveDiscrepanciesPage")),
                                  new CompletePageViewModel(_session, UISettings.CreateSubBag("CompletePage"), hideSaveOptions)
                              };
            // The list order is the wizard order. Index 0 is the welcome page, and the last index
            // is the complete page, where Next runs the merge instead of advancing. Adding a page
            // after it would move the point where the merge runs. Each page gets its own sub-bag
            // of the settings under a fixed name.
            this.Pages = new ReadOnlyObservableCollection<WizardPageViewModel>(new ObservableCollection<WizardPageViewModel>(pageList));
            // This goes through the property rather than the field so the first page gets
            // IsCurrentPage set to true.
            this.CurrentPage = this.Pages[0];

            // Initialize commands.
            this.MovePreviousCommand = new DelegateCommand(this.MoveToPreviousPage, this.CanMoveToPreviousPage);
            // Next is gated by the current page's IsValid, and Previous by being past the first
            // page.
            this.MoveNextCommand = new DelegateCommand(this.MoveToNextPage, this.CanMoveToNextPage);
            // Cancel has no can-execute check and can always run.
            this.CancelCommand = new DelegateCommand(this.CancelMerge);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObroRo.CodeStat.UI.CaseMerge.ViewModels.CaseMergeViewModel"/> class.
        /// This constructor is to be used when both (and only) the first and second cases to be merged already exist in the repository.
        /// If replacing the original cases is NOT allowed (which is a choice the user made), the last page of the merge wizard will present the user
        /// with the opportunity to create a new case with the resolution.
        /// </summary>
        /// <param name="callerRootContext">The root context that the caller is currently displaying in.</param>
        /// <param name="targetRepositorySession">The target repository session in which the merge operation will be performed.</param>
        /// <param name="firstCase">The first case, to be displayed as the second column of data.</param>
        /// <param name="secondCase">The second case, to be displayed as the third column of data.</param>
        /// <param name="firstCaseTitle">The text that describes the first case.</param>
        /// <param name="secondCaseTitle">The text that describes the second case.</param>
        /// <param name="uiSettings">
        /// The UI settings used.
        /// Settings will be read from this bag and applied, and will be updated when changed.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="callerRootContext"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="targetRepositorySession"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="firstCase"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="secondCase"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="uiSettings" is a null reference (Nothing in VB).
        /// </exception>
        public CaseMergeViewModel(IRootContext callerRootContext, IDatabaseRepositorySession targetRepositorySession,
            ICaseEntity firstCase, ICaseEntity secondCase, string firstCaseTitle, string secondCaseTitle, UIPropertyBag uiSettings)
            : this(callerRootContext, new CaseMergeSession(targetRepositorySession, firstCase, secondCase),
                   firstCaseTitle, secondCaseTitle, uiSettings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObroRo.CodeStat.UI.CaseMerge.ViewModels.CaseMergeViewModel"/> class.
        /// This constructor is to be used when the merge operation is done once or many times, but with preloaded case data.
        /// The first case is considered the master case, and the second case is the one that discrepancies are with and whose
        /// values are taken from if the user chooses to use that value.
        /// When resolutions then merge are applied to a case that already exists in a database, make the first case the existing case.
        /// When resolutions then merge are applied to two cases that already exists in a database, make the first case the one with
        /// the lowest repository ID. This will ensure that when using "resolve all" and navigating to the next pair of discrepancies,
        /// the case on the left (first case) will be the same one as that of the previous case merge.
        /// </summary>
        /// <param name="callerRootContext">The root context that the caller is currently displaying in.</param>
        /// <param name="targetRepositorySession">The target repository session in which the merge operation will be performed.</param>
        /// <param name="mergeContext">The merge context that has already made the first and second cases.</param>
        /// <param name="firstCaseTitle">The text that describes the first case.</param>
        /// <param name="secondCaseTitle">The text that describes the second case.</param>
        /// <param name="uiSettings">
        /// The UI settings used.
        /// Settings will be read from this bag and applied, and will be updated when changed.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="callerRootContext"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="targetRepositorySession"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="mergeContext"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="uiSettings" is a null reference (Nothing in VB).
        /// </exception>
        public CaseMergeViewModel(IRootContext callerRootContext, IDatabaseRepositorySession targetRepositorySession,
            CaseMergeContext mergeContext, string firstCaseTitle, string secondCaseTitle, UIPropertyBag uiSettings)
            : this(callerRootContext, new CaseMergeSession(targetRepositorySession, mergeContext), 
                   firstCaseTitle, secondCaseTitle, uiSettings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObroRo.CodeStat.UI.CaseMerge.ViewModels.CaseMergeViewModel"/> class.
        /// This constructor is to be used when at least one case to be merged is not yet existing in the repository.
        /// If there are discrepancies between fields for the case, he UI can render these cases in a merge wizard dialog if the user wishes to resolve these differences.
        /// </summary>
        /// <param name="callerRootContext">The root context that the caller is currently displaying in.</param>
        /// <param name="repositorySession">The repository session to obtain a new case entity from to be merged.</param>
        /// <param name="createNewCase">A delegate that gets the case data to be merged that is not yet in the repository.</param>
        /// <param name="mergeContext">The merge context that has already made the first and second cases, or a new one with new cases.</param>
        /// <param name="firstCaseTitle">The text that describes the first case.</param>
        /// <param name="secondCaseTitle">The text that describes the second case.</param>
        /// <param name="uiSettings">
        /// The UI settings used.
        /// Settings will be read from this bag and applied, and will be updated when changed.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="callerRootContext"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="repositorySession"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="createNewCase"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="mergeContext"/> is a null reference (Nothing in VB).
        /// OR Thrown when <paramref name="uiSettings" is a null reference (Nothing in VB).
        /// </exception>
        public CaseMergeViewModel(IRootContext callerRootContext, IRepositorySession repositorySession, 
            Func<ICaseEntity> createNewCase, CaseMergeContext mergeContext, string firstCaseTitle, string secondCaseTitle, UIPropertyBag uiSettings)
            : this(callerRootContext, new CaseMergeSession(repositorySession, createNewCase, x => 
                    { throw new NotSupportedException(); }, mergeContext), firstCaseTitle, secondCaseTitle, uiSettings, hideSaveOptions: true)
        {
        }

        #endregion
    }
}
