/*
 * Drives the 'Waveforms' case tab, which pairs a reports pane and an events pane with a waveform
 * viewer for one device report. When a single report is selected, a cached DeviceReportViewModel
 * for it is loaded, the events pane is pointed at it, and a matching event is chosen. When a
 * single event is selected, the code keeps the current report or picks the best report bound to
 * it, then scrolls the waveform to the event's time. The _autoNavigationSuspended flag lets each
 * handler change the other pane without that change steering back. Commands show or hide the
 * lists, re-annotate CPR data through an options popup and then a blocking operation, and re-run
 * the ECG filter.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;
using Common.FeatureKey.Abstract;

#endregion // Using directives


namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    /// <summary>
    /// CASE tost page 'Waveforms' composed of two panes - report list at the top and onside, 
    /// and wavefrom pane at the bottom nad on the other side
    /// </summary>
    public class WaveformsViewModel : CasePresentationViewModel
    {
        #region Member variables
        private readonly UIPropertyBag _uiSettings;
        private readonly ReportsPaneViewModel _reportsViewModel;
        private readonly EventsPaneViewModel _eventsViewModel;
        /// <summary>
        /// These are created lazily, one per report entity, in LoadDeviceReportViewModel. Entries
        /// are never removed; Dispose releases all of them.
        /// </summary>
        private readonly Dictionary<IReportEntity, DeviceReportViewModel> _deviceReportViewModels;
        private DeviceReportViewModel _selectedDeviceReportViewModel;
        private WaveformsViewLayout _layout;
        private bool _areEventAndReportListsShown;
        private DelegateCommand<bool> _showEventAndReportListsCommand;

        /// <summary>
        /// The feature key is read once in the constructor, so later configuration changes are not
        /// seen by CanReAnnotateCPRData.
        /// </summary>
        private readonly bool _isCprFeatureEnabled;
        private DelegateCommand _reAnnotateCPRDataCommand;
        private DelegateCommand _reApplyEcgFilterCommand;

        // flag to prevent circular event handling
        private bool _autoNavigationSuspended;
        #endregion // Member variables

        /// <summary>
        /// Constructor
        /// </summary>
        public WaveformsViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, UIPropertyBag uiSettings)
            : base(rootContext, caseAccessor)
        {
            DebugHelper.TrackInstanceCreated(this);
            // If anything below throws, Dispose is run through DebugHelper.LogExceptions and the
            // original exception is rethrown. This releases the panes and handlers created so far.
            try
            {
                if (uiSettings == null)
                {
                    throw new ArgumentNullException("uiSettings");
                }

                DisplayName = LocalizableCaseViewStrings.CaseViewTabWaveforms;
                _uiSettings = uiSettings;

                _isCprFeatureEnabled = 
                    ApplicationWideServices.Lookup<IConfigurationService>().Configuration.
                        FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(TraitTypeEnum.EnableCPRAddInFeature);

                _deviceReportViewModels = new Dictionary<IReportEntity, DeviceReportViewModel>();
                // The read-only flag is passed once here, at construction.
                _reportsViewModel = new ReportsPaneViewModel(RootContext, CaseAccessor.CaseEntity.DevicePatientRecords, false, IsReadOnlyMode);
                _reportsViewModel.SelectionChanged += ReportsViewModelSelectionChanged;
                _eventsViewModel = new EventsPaneViewModel(RootContext, CaseAccessor, true);
                _eventsViewModel.SelectionChanged += EventsViewModelSelectionChanged;
                // The bag is bound last, after both panes exist. Layout and
                // AreEventAndReportListsShown carry the BoundWithUIPropertyBag defaults.
                _uiSettings.Bind(this, true);
            }
            catch
            {
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                // Overkill, but ensures no double disposing: (also in lambdas)
                return;
            }

            try
            {
                // Child view models are released only when disposing is true. base.Dispose runs in
                // finally, so it runs even if a child's Dispose throws.
                if (disposing)
                {
                    foreach (var deviceReportViewModel in _deviceReportViewModels.Values)
                    {
                        deviceReportViewModel.Dispose();
                    }
                    
                    // These null checks matter because Dispose can be reached from the
                    // constructor's catch block before the panes were assigned.
                    if (_reportsViewModel != null)
                    {
                        _reportsViewModel.Dispose();
                    }
                    if (_eventsViewModel != null)
                    {
                        _eventsViewModel.Dispose();
                    }

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The view model will initialize its underlying data when this method is called.
        /// </summary>
        protected override void LoadAsync()
        {
            try
            {
                // The first listed report is selected only when there are reports and none is
                // selected yet; an existing selection is kept.
                if (ReportsViewModel.ReportViewModels.Count > 0 && ReportsViewModel.SelectedReports.Count == 0)
                {
                    ReportsViewModel.SelectedReports.Add(ReportsViewModel.ReportViewModels[0]);
                }
                SetLoadingFinished();
            }
            catch (Exception ex)
            {
                string loadingErrorMessage =
                    string.Format(LocalizableCaseViewStrings.CannotLoadWavefromsViewFormatString,
                        AppEventLogger.GetShortExceptionMessage(ex));
                // On failure, loading is marked finished with the formatted error message before
                // the exception is rethrown.
                SetLoadingFinished(true, loadingErrorMessage);
                throw;
            }
        }

        private void EventsViewModelSelectionChanged(object sender, EventArgs e)
        {
            // find an event selection
            var selectedEvent = EventsViewModel.SelectedEvents;
            // Navigation runs only for exactly one selected event. It is skipped when the change
            // was caused by this class's own navigation.
            if (_autoNavigationSuspended || selectedEvent.Count != 1)
            {
                return;
            }
            var selectedEventViewModel = selectedEvent.Single();

            // The flag keeps a report selection made by NavigateToEvent from calling
            // NavigateToReport back. It is cleared in finally even if navigation throws.
            _autoNavigationSuspended = true;
            try
            {
                // move to respective report
                NavigateToEvent(selectedEventViewModel);
            }
            finally
            {
                _autoNavigationSuspended = false;
            }
        }

        private void ReportsViewModelSelectionChanged(object sender, EventArgs e)
        {
            // An empty selection or a multi-report selection leaves the viewer, the events pane
            // and the event selection unchanged.
            if (ReportsViewModel.SelectedReports.Count != 1)
            {
                return;
            }
            var selectedReport = ReportsViewModel.SelectedReports.Single().ReportEntity;
            // The report is loaded and shown even during suspended navigation, so a report picked
            // by NavigateToEvent still becomes the viewed one.
            var newSelectedDeviceReportViewModel = LoadDeviceReportViewModel(selectedReport);

            // ask EventsViewModel to update the unbound events list
            EventsViewModel.SetSelectedReport(newSelectedDeviceReportViewModel.ReportEntity);

            // SetSelectedReport runs before this assignment, so the events pane is already updated
            // when the new viewer is activated and status bar items refresh.
            SelectedDeviceReportViewModel = newSelectedDeviceReportViewModel;

            // When this change came from NavigateToEvent, the event is already chosen, so no event
            // is picked here.
            if (!_autoNavigationSuspended)
            {
                _autoNavigationSuspended = true;
                try
                {
                    // move to an event
                    NavigateToReport(selectedReport);
                }
                finally
                {
                    _autoNavigationSuspended = false;
                }
            }
        }

        #region Navigation
        private DeviceReportViewModel LoadDeviceReportViewModel(IReportEntity report)
        {
            // On the first request for a report, its view model is created with its own sub-bag
            // named "DeviceReport" and cached. RequestLoad is called on every call, whether the
            // view model is new or cached.
            if (!_deviceReportViewModels.TryGetValue(report, out var reportViewModel))
            {
                reportViewModel = new DeviceReportViewModel(RootContext, CaseAccessor, report, UISettings.CreateSubBag("DeviceReport"));
                _deviceReportViewModels[report] = reportViewModel;
            }

            reportViewModel.RequestLoad();
            return reportViewModel;
        }

        private void NavigateToEvent(EventSummaryViewModel selectedEvent)
        {
            // already viewing? 
            if (SelectedDeviceReportViewModel != null)
            {
                // If the current report already contains the event, or the event belongs to no
                // report, the code tries to scroll in place. If ScrollWaveform returns false, it
                // falls through to choosing a report.
                if (selectedEvent.IsBoundToReportOrSubreport(SelectedDeviceReportViewModel.ReportEntity) || !selectedEvent.IsBoundToAnyReport)
                {
                    if (ScrollWaveform(selectedEvent))
                        return;
                }
            }

            // multiple reports can have the same time range
            var reportsWithTime = ReportsViewModel.ReportViewModels
                .Select(vm => vm.ReportEntity).Where(selectedEvent.IsBoundToReportOrSubreport).ToArray();

            // show the combined report by default, if available,
            // otherwise, show a 3/5 report, if available,
            // otherwise, show a 12 lead report, if available,
            // otherwise, show the event's primary report (if bound to any report),
            // otherwise, show any of the reports.
            var reportToShow = reportsWithTime.FirstOrDefault(r => r.IsCombinedReport && r.Type == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE) ??
                               reportsWithTime.FirstOrDefault(r => r.Type == ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE) ??
                               reportsWithTime.FirstOrDefault(r => r.Type == ReportType.REPORT_TYPE_TWELVE_LEAD) ??
                               reportsWithTime.FirstOrDefault(selectedEvent.IsPrimaryEventOfReport) ??
                               reportsWithTime.FirstOrDefault();

            // Report precedence, for example: an event bound to a twelve-lead report and a
            // non-combined continuous-complete report picks the continuous one under the second
            // rule. reportToShow is null only when the event is bound to no listed report; then
            // the selection and the waveform stay as they are.
            if (reportToShow != null)
            {
                // If this raises the pane's SelectionChanged, ReportsViewModelSelectionChanged
                // sets SelectedDeviceReportViewModel but skips NavigateToReport because the flag
                // is set. The scroll result below is not checked.
                ReportsViewModel.SelectSingleReport(reportToShow);
                ScrollWaveform(selectedEvent);
            }
        }

        private void NavigateToReport(IReportEntity selectedReport)
        {
            // still viewing this time segment?
            var selectedEventViewModel = EventsViewModel.SelectedEvents.FirstOrDefault();
            // If the selected event already lies in the new report, the event selection is kept
            // and the waveform just scrolls to it.
            if (selectedEventViewModel != null && selectedEventViewModel.IsBoundToReportOrSubreport(selectedReport))
            {
                ScrollWaveform(selectedEventViewModel);
                return;
            }

            // select the primary event
            var primaryEvent = selectedReport.GetPrimaryEvent();
            // After the primary event, the first event bound to the report is tried. If neither
            // exists, the event selection is left unchanged.
            if (primaryEvent != null)
            {
                // If this re-enters EventsViewModelSelectionChanged, that handler returns at once
                // because the caller set _autoNavigationSuspended.
                EventsViewModel.SelectSingleEvent(primaryEvent);
                return;
            }

            // select the event bound to this report
            var eventViewModelToSelect = EventsViewModel.EventViewModels
                .FirstOrDefault(eventVm => eventVm.IsBoundToReportOrSubreport(selectedReport));

            if (eventViewModelToSelect != null)
            {
                EventsViewModel.SelectSingleEvent(eventViewModelToSelect);
            }
        }

        private bool ScrollWaveform(EventSummaryViewModel selectedEvent)
        {
            // Returns false when no report is selected or its viewer container does not exist yet.
            if (SelectedDeviceReportViewModel == null || SelectedDeviceReportViewModel.ViewerContainerViewModel == null)
                return false;

            // The event's time is mapped onto the selected report's device clock. No value means
            // the time does not map, and no scroll happens.
            var deviceTime = selectedEvent.AdjustedTimeToReportDeviceTime(SelectedDeviceReportViewModel.ReportEntity);
            if (!deviceTime.HasValue)
                return false;

            // The viewer's result is passed on, so NavigateToEvent can fall back to switching
            // reports when positioning fails.
            return SelectedDeviceReportViewModel.ViewerContainerViewModel.SetCurrentWaveformPosition(deviceTime.Value, false, true);
        }
        #endregion

        #region Single pane show/hide command

        private void ShowEventAndReportLists(bool show)
        {
            AreEventAndReportListsShown = show;
        }

        #endregion // Single pane show/hide command

        #region CPR Reannotaion

        private bool CanReAnnotateCPRData()
        {
            // Every condition must hold. For example, a report with CPR data that
            // ReportMergeHelper finds long gaps in keeps the command disabled. The same holds
            // while any async task runs or a blocking popup is open.
            return IsSuccessfullyLoaded && 
                   !IsReadOnlyMode &&
                   !AsyncTaskManager.HasRunningTasks &&
                   !RootContext.HasBlockingPopup &&
                   _isCprFeatureEnabled &&
                   SelectedDeviceReportViewModel != null &&
                   SelectedDeviceReportViewModel.ReportEntity.HasCPRData &&
                   !ReportMergeHelper.ContainsLongGaps(SelectedDeviceReportViewModel.ReportEntity);
        }

        private void ReAnnotateCPRData()
        {
            // The command checks CanReAnnotateCPRData before running, but a direct call when it is
            // not allowed throws.
            if (!CanReAnnotateCPRData())
            {
                throw new InvalidOperationException();
            }

            // The report is captured here, so the popup callbacks act on it even if the selection
            // changes while the popup is open.
            IReportEntity targetReport = SelectedDeviceReportViewModel.ReportEntity;
            CPRReannotationPopupViewModel cprReannotationPopup = new CPRReannotationPopupViewModel(targetReport, UISettings.CreateSubBag("CPRReannotationPopup"));

            cprReannotationPopup.Accepted += (s, e) => CPRReannotationPopupAccepted(cprReannotationPopup, targetReport);
            cprReannotationPopup.Canceled += (s, e) => CPRReannotationPopupCanceled(cprReannotationPopup);

            RootContext.EnqueueBlockingPopupViewModel(cprReannotationPopup);
        }

        private void CPRReannotationPopupAccepted(CPRReannotationPopupViewModel sender, IReportEntity targetReport)
        {
            // The options popup is removed before the long-running operation popup is created.
            RootContext.RemoveBlockingPopupViewModel(sender);

            // start the potentially long-running re-annotation operation in a blocking popup
            NonCancellableBlockingOperationViewModel reAnnotationPopup = new NonCancellableBlockingOperationViewModel(
                RootContext,
                LocalizableCaseViewStrings.ReAnnotateCPRDataOperationTitle,
                LocalizableCaseViewStrings.ReAnnotateCPRDataOperationFailedTitle,
                dispatcher =>
                {
                    // The recalculation runs inside an editing scope on the report's entity tree,
                    // and the scope is disposed even if the algorithm throws.
                    using (targetReport.EntityTreeManager.StartEditing())
                    {
                        // When the sensitivity option is set, the percent value is divided by 100
                        // to form the factor; otherwise the factor is 1.0.
                        double scaleFactor = sender.AdjustCdacSensitivity ? sender.CdacSensitivityPercents / 100 : 1.0;
                        CprAlgorithm.RecalculateCPRData(targetReport, scaleFactor, sender.ReannotateCompressions, sender.ReannotateVentilations, sender.ReannotatePeriods, false, sender.ReannotateROSCEvents);
                    }
                },
                null);

            // This runs after a successful recalculation. A failed CDAC status is logged only if
            // compressions were re-annotated, and UncertainRate counts as a warning while other
            // failures are errors. VDAC status is handled the same way for ventilations, with
            // RateWarning as the warning case.
            reAnnotationPopup.TaskSucceededHandler = dummy =>
            {
                ICVDACResultEntity cvdacResult = targetReport.CPRData.CVDACResult;
                if (sender.ReannotateCompressions && cvdacResult.CDACProcessingStatus.IsFailed())
                {
                    OperationLogMessageViewModel.MessageType messageType =
                        cvdacResult.CDACProcessingStatus == CDACStatus.UncertainRate ?
                            OperationLogMessageViewModel.MessageType.Warning :
                            OperationLogMessageViewModel.MessageType.Error;
                    reAnnotationPopup.AddLogEntry(messageType, cvdacResult.CDACProcessingStatus.ToLocalizedErrorString());
                }
                if (sender.ReannotateVentilations && cvdacResult.VDACProcessingStatus.IsFailed())
                {
                    OperationLogMessageViewModel.MessageType messageType =
                        cvdacResult.VDACProcessingStatus == VDACStatus.RateWarning ?
                            OperationLogMessageViewModel.MessageType.Warning :
                            OperationLogMessageViewModel.MessageType.Error;
                    reAnnotationPopup.AddLogEntry(messageType, cvdacResult.VDACProcessingStatus.ToLocalizedErrorString());
                }
            };

            // The success handler is set above, before the operation starts.
            reAnnotationPopup.StartOperation();
        }

        private void CPRReannotationPopupCanceled(CPRReannotationPopupViewModel sender)
        {
            RootContext.RemoveBlockingPopupViewModel(sender);
        }

        #endregion // CPR Reannotaion

        #region View bindings

        // Commands

        public ICommand ShowEventAndReportListsCommand
        {
            get
            {
                // The command is created once on first access, and exceptions from the action go
                // through HandleExceptions.
                return _showEventAndReportListsCommand ??
                       (_showEventAndReportListsCommand = new DelegateCommand<bool>(show => HandleExceptions(() => ShowEventAndReportLists(show))));
            }
        }

        public ICommand ReAnnotateCPRDataCommand
        {
            get
            {
                // CanReAnnotateCPRData serves as the command's can-execute check.
                return _reAnnotateCPRDataCommand ??
                       (_reAnnotateCPRDataCommand = new DelegateCommand(() => HandleExceptions(ReAnnotateCPRData), CanReAnnotateCPRData));
            }
        }

        public ICommand ReApplyEcgFilterCommand
        {
            get
            {
                return _reApplyEcgFilterCommand ??
                       (_reApplyEcgFilterCommand = new DelegateCommand(() => HandleExceptions(ReApplyEcgFilter), CanReApplyEcgFilter));
            }
        }

        private void ReApplyEcgFilter()
        {
            if (!CanReApplyEcgFilter())
            {
                throw new InvalidOperationException();
            }
            // The cast holds because CanReApplyEcgFilter has just confirmed this type.
            ContinuousViewContainerViewModel continuousViewContainerViewModel = (ContinuousViewContainerViewModel)_selectedDeviceReportViewModel.ViewerContainerViewModel;
            // The option that is currently selected is applied again.
            continuousViewContainerViewModel.ApplyEcgFilterAsync(continuousViewContainerViewModel.EcgFilterOptionSelected, true);
        }

        private bool CanReApplyEcgFilter()
        {
            if (_selectedDeviceReportViewModel == null ||
                !(_selectedDeviceReportViewModel.ViewerContainerViewModel is ContinuousViewContainerViewModel continuousViewContainerViewModel))
            {
                return false;
            }

            EcgFilterOption ecgFilterOption = continuousViewContainerViewModel.EcgFilterOptionSelected;
            // The filter can be re-applied only on a continuous viewer whose selected filter
            // option exists and is in the Processed state.
            return ecgFilterOption != null && ecgFilterOption.State == EcgFilterState.Processed;
        }

        public bool IsReadOnlyMode
        {
            // This is read from the case's entity tree on each access, so it follows the current
            // writable state.
            get { return !CaseAccessor.CaseEntity.EntityTreeManager.IsOpenAsWritable; }
        }

        public DeviceReportViewModel SelectedDeviceReportViewModel
        {
            get
            {
                return _selectedDeviceReportViewModel;
            }
            private set
            {
                // The old value is captured before ChangeRefProperty overwrites the field, so its
                // handler can be detached.
                var oldValue = _selectedDeviceReportViewModel;

                // The handler swap, activation and status refresh run only when the value actually
                // changes.
                if (ChangeRefProperty("SelectedDeviceReportViewModel", ref _selectedDeviceReportViewModel, value))
                {
                    // remove event handler on old value
                    if (oldValue != null)
                    {
                        oldValue.StatusBarItemsChanged -= SelectedDeviceReportViewModel_OnStatusBarItemsChanged;
                    }

                    // add event handler to new value
                    if (value != null)
                    {
                        value.StatusBarItemsChanged += SelectedDeviceReportViewModel_OnStatusBarItemsChanged;
                        if (value.ViewerContainerViewModel != null)
                        {
                            // The new report's viewer is activated only when its container exists.
                            value.ViewerContainerViewModel.Activate();
                        }
                    }

                    // refresh the status bar items
                    UpdateStatusBarItems();
                }
            }
        }

        private void SelectedDeviceReportViewModel_OnStatusBarItemsChanged(object sender, EventArgs e)
        {
            UpdateStatusBarItems();
        }

        public ReportsPaneViewModel ReportsViewModel
        {
            get
            {
                return _reportsViewModel;
            }
        }

        public EventsPaneViewModel EventsViewModel
        {
            get
            {
                return _eventsViewModel;
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "Landscape")]
        public WaveformsViewLayout Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                // Only Portrait and Landscape are accepted; any other value, such as an
                // out-of-range cast, throws.
                switch (value)
                {
                    case WaveformsViewLayout.Portrait:
                    case WaveformsViewLayout.Landscape:
                        ChangeValueProperty("Layout", ref _layout, value);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "True")]
        public bool AreEventAndReportListsShown
        {
            get
            {
                return _areEventAndReportListsShown;
            }
            set
            {
                ChangeValueProperty("AreEventAndReportListsShown", ref _areEventAndReportListsShown, value);
            }
        }

        public UIPropertyBag UISettings
        {
            get
            {
                return _uiSettings;
            }
        }

        #endregion // View bindings

        #region StatusBar

        /// <summary>
        /// Updates the status bar items.
        /// </summary>
        private void UpdateStatusBarItems()
        {
            var deviceReportViewModel = _selectedDeviceReportViewModel;

            // With no selected report, StatusBarItems becomes null.
            StatusBarItems = deviceReportViewModel?.StatusBarItems;
        }

        #endregion // StatusBar
    }
}
