/*
 * Drives the import assistant popup, which compares an imported case with its pre-existing cognate
 * case. The field lists and the duplicate flag are read directly from the ImportAssistantSession.
 * Merging builds a CaseMergeViewModel and sets a signal for the view to show it; when the signal
 * is reset, the merge view model is disposed, and a completed merge raises Finished with true.
 * Changing IDs is available only for duplicates by patient and incident IDs. It opens a
 * ChangeIDsViewModel as a further blocking popup, and an accepted result there also finishes this
 * one. Closing raises Finished with false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.CaseMerge.ViewModels;
using ObroRo.CodeStat.UI.ImportAssistant.Model;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.CodeStat.UI.ImportAssistant.ViewModels
{
    public class ImportAssistantViewModel : CancellablePopupViewModel
    {
        #region Fields & Consts.
       
        private readonly ImportAssistantSession _session;
        /// <summary>
        /// Setting this signal requests the case merge view. Its reset passes the dialog's
        /// DialogLauncherResult to ShowCaseMergeSignal_OnReset.
        /// </summary>
        private readonly Signal<DialogLauncherResult> _showCaseMergeSignal;

        private CaseMergeViewModel _caseMergeViewModel;

        private ICommand _mergeCommand;
        private ICommand _changeIDsCommand;
        private ICommand _cancelCommand;

        private readonly UIPropertyBag _caseMergeUiSettings;
        #endregion

        #region Constructor

        public ImportAssistantViewModel(IRootContext rootContext, ImportAssistantSession importAssistantSession, UIPropertyBag caseMergeUiSettings) : base(rootContext)
        {
            DisplayName = Resources.LocalizableStrings.ImportAssistantHeader;
            _showCaseMergeSignal = new Signal<DialogLauncherResult>();
            _showCaseMergeSignal.SignalReset += ShowCaseMergeSignal_OnReset;

            _session = importAssistantSession;
            _caseMergeUiSettings = caseMergeUiSettings;
        }
        #endregion

        #region Locals

        /// <summary>
        /// Disposes and clears the merge view model before checking the result, so it is released
        /// even when the dialog failed. A failed result then becomes an exception.
        /// </summary>
        private void ShowCaseMergeSignal_OnReset(object sender, SignalResetEventArgs<DialogLauncherResult> e)
        {
            if (CaseMergeViewModel != null)
            {
                CaseMergeViewModel.Dispose();
                CaseMergeViewModel = null;
            }

            if (!e.ProcessingResult.IsSucceeded())
                throw new ResuscitationSuiteException(Resources.NonLocalizableStrings.UnableToShowCaseMergeView);
        }

        /// <summary>
        /// A completed merge finishes the whole assistant. The launcher's Finished handler then
        /// removes this popup and disposes both cases.
        /// </summary>
        private void MergeSession_OnCasesMerged(object sender, EventArgs e)
        {
            InvokeFinished(true);
        }
        #endregion

        #region Commands Implementations

        private void ShowCaseMergeView()
        {
            var caseMergeViewModel = new CaseMergeViewModel(RootContext, _session.RepositorySession, _session.MergeContext, Resources.LocalizableStrings.ImportAssistantNeedingAssistanceCaseTitle, Resources.LocalizableStrings.ImportAssistantPreExistingCaseTitle, _caseMergeUiSettings);
            caseMergeViewModel.CasesMerged += MergeSession_OnCasesMerged;

            // The property is assigned before the signal is set, so the merge view model is
            // already available when the signal fires.
            CaseMergeViewModel = caseMergeViewModel;
            _showCaseMergeSignal.Set();
        }

        private bool CanShowChangeIDsView()
        {
            return !AsyncTaskManager.HasRunningTasks && IsDuplicatedByPatientAndIncidentIds;
        }

        private void ShowChangeIDsView()
        {
            // Repeats the CanExecute check, so a direct call while the command is disabled throws
            // instead of opening the popup.
            if(CanShowChangeIDsView() == false)
                throw new InvalidOperationException();

            var popup = new ChangeIDsViewModel(RootContext, _session.ImportedCase);
            popup.Finished += (s, e) =>
            {
                // Only an accepted ID change finishes the assistant. A cancelled one just closes
                // the nested popup and leaves this one open.
                if(e.PopupAccepted)
                    InvokeFinished(true);
                RootContext.RemoveBlockingPopupViewModel(popup);
            };

            RootContext.EnqueueBlockingPopupViewModel(popup);
        }
        #endregion

        #region Properties

        public CaseMergeViewModel CaseMergeViewModel
        {
            get { return _caseMergeViewModel; }
            private set { ChangeRefProperty("CaseMergeViewModel", ref _caseMergeViewModel, value); }
        }

        /// <summary>
        /// Gets the sub-set of common <see cref="ICaseField"/> between both cases.
        /// </summary>
        public IEnumerable<ICaseField> CommonFields
        {
            get { return _session.CommonFields; }
        }

        /// <summary>
        /// Gets the sub-set of discrepant <see cref="ICaseField"/> between both cases.
        /// </summary>
        public IEnumerable<ICaseField> DiscrepantFields
        {
            get { return _session.DiscrepantFields; }
        }

        /// <summary>
        /// Gets the signal used to trigger the case merge popup.
        /// </summary>
        public Signal<DialogLauncherResult> ShowCaseMergeSignal
        {
            get { return _showCaseMergeSignal; }
        }

        /// <summary>
        /// Gets a value indicating if the imported case is detected as a duplicate of the pre-existing case by combining their patient and incident identifiers.
        /// </summary>
        public bool IsDuplicatedByPatientAndIncidentIds
        {
            get { return _session.IsDuplicatedByPatientAndIncidentIds; }
        }

        /// <summary>
        /// Gets the command used to merge between both cases.
        /// </summary>
        public ICommand MergeCommand
        {
            // Enabled whenever no async task is running, whether or not there are discrepant
            // fields.
            get { return _mergeCommand ?? (_mergeCommand = new DelegateCommand(() => HandleExceptions(ShowCaseMergeView), () => !AsyncTaskManager.HasRunningTasks)); }
        }

        /// <summary>
        /// Gets the command used to change the identifiers of cases.
        /// </summary>
        /// <remarks>
        /// This command is not available if <see cref="IsDuplicatedByPatientAndIncidentIds"/> is false.
        /// </remarks>
        public ICommand ChangeIDsCommand
        {
            get { return _changeIDsCommand ?? (_changeIDsCommand = new DelegateCommand(() => HandleExceptions(ShowChangeIDsView), CanShowChangeIDsView)); }
        }

        /// <summary>
        /// Gets the command used to close the popup.
        /// </summary>
        public ICommand CloseCommand
        {
            // Closing finishes with false. The launcher's Finished handler disposes the cases
            // whatever the result.
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => HandleExceptions(() => InvokeFinished(false)), () => !AsyncTaskManager.HasRunningTasks)); }
        }

        #endregion
    }
}
