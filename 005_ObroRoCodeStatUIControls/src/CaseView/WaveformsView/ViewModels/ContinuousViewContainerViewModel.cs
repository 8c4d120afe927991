/*
 * Backs the continuous waveform viewer of a report. Commands, viewer settings, ECG filter choices,
 * annotation modes, timelines and status bar items all forward to an IContinuousViewer through a
 * proxy that exists before any viewer is attached. SetContinuousViewer pushes device time
 * adjustments into a new viewer and rebuilds a ContinuousViewerCaseDataSynchronizer, which later
 * code uses to classify and look up viewer event ids. Handlers subscribed in the constructor and
 * removed in Dispose turn proxy, report and popup changes into notifications. ProcessUserAction
 * maps pointer input to a cursor and an edit according to AnnotationMode, and ECG filter selection
 * refilters and reattaches the device episode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline;
using ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.Events;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.StatusBar;
using ObroRo.Common.Presentation.Timeline;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetContViewCtrl;
using ObroRo.Interop.LifeNetViewerConfig;
using ViewMode = ObroRo.Interop.LifeNetContViewCtrl.ViewMode;
using NamedCommand = ObroRo.Common.Presentation.MVVMCore.NamedCommand;
using System.Reflection;
using ECGFilterManager.Interfaces;
using ECGFilterManager;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    /// <summary>
    /// Implements ITimelineProvider through TimelineBounds, ViewportBounds, MarkerPosition,
    /// MarkerType and their three change events, and IStatusBarItemsSource through StatusBarItems.
    /// The event timeline and navigation timeline view models both receive this instance in their
    /// constructors.
    /// </summary>
    public class ContinuousViewContainerViewModel : ViewerContainerViewModel, ITimelineProvider, IStatusBarItemsSource
    {
        /// <summary>
        /// Each command is created on first access and cached in its field. Its execute delegate
        /// runs inside HandleExceptions and calls a method that re-checks the matching Can…
        /// condition, throwing InvalidOperationException when the state changed between CanExecute
        /// and Execute.
        /// </summary>
        private DelegateCommand<ScrollCommand> _scrollWaveformCommand;
        private DelegateCommand _playOrPauseCommand;
        private DelegateCommand<int?> _deleteEventByIdCommand;
        private DelegateCommand<WaveformPositionDescriptor> _setCPRPauseReasonCommand;
        private DelegateCommand<ViewMode> _changeViewModeCommand;
        private DelegateCommand _selectNarrowerEcgScaleCommand;
        private DelegateCommand _selectWiderEcgScaleCommand;

        /// <summary>
        /// Devices can have more than 2 episodes, but only first 2 are really necessary to be handled by the viewer.
        /// The rest episodes are opened and stored here barely for they are almost always annotated.
        /// </summary>
        private readonly List<IDeviceEpisodeReference> _additionalDeviceEpisodes;

        /// <summary>
        /// Every viewer-facing property and command reads or writes through this proxy. It is
        /// created in the constructor, so properties such as GridCount are written to it even
        /// before SetContinuousViewer supplies a viewer; IsViewerSet tells the two states apart.
        /// </summary>
        private readonly ContinuousViewerDelayedBoundProxy _viewerProxy;
        private readonly IReportEventSetEx _reportEventSet;
        private readonly WaveformAnnotationHelper _waveformAnnotationHelper;
        private readonly CEventEraser _cEventEraser;
        /// <summary>
        /// Rebuilt by SynchronizeViewerWithReport whenever a viewer or device episode is attached,
        /// and null while no viewer is set. Readers copy it to a local first, because
        /// SetContinuousViewer can replace it while they work.
        /// </summary>
        private ContinuousViewerCaseDataSynchronizer _synchronizer;
        /// <summary>
        /// Choices offered for GridCount: the fixed values 1 through 8.
        /// </summary>
        private readonly int[] _proposedGridCountValues;

        private readonly IEcgFilterManager _ecgFilterManager;
        /// <summary>
        /// Built once in the constructor. Index 0 is always the unfiltered option with an empty
        /// filter id, and that option is also the fallback when applying a filter fails.
        /// </summary>
        private readonly EcgFilterOption[] _ecgFilterOptions;
        private EcgFilterOption _ecgFilterOptionSelected;

        /// <summary>
        /// Read once from the feature key configuration. It gates the CPR quick annotations,
        /// AreCPREventsAvailable and every CPR edit mode.
        /// </summary>
        private readonly bool _isCprFeatureEnabled;

        /// <summary>
        /// Holds one channel view model per RegionId value except Undefined. The scale collection
        /// below holds one entry per ScalableSignalType except Unknown, and
        /// _ecgScaleSelectionViewModel is its ECG entry, driving the narrower and wider ECG scale
        /// commands.
        /// </summary>
        private readonly ObservableCollection<ChannelControlViewModel> _channelControlViewModels;
        private readonly ObservableCollection<ScaleSelectionViewModel> _scaleSelectionViewModels;
        private readonly ScaleSelectionViewModel _ecgScaleSelectionViewModel;

        private readonly EventTimelineViewModel _eventTimelineViewModel;
        private readonly NavigationTimelineViewModel _navigationTimelineViewModel;

        /// <summary>
        /// The three items are placed in _statusBarItems in a fixed order: shocks, analyses, time
        /// position. The first two are refreshed from _reportEventSet counts, the last from the
        /// current waveform position.
        /// </summary>
        private readonly StatusBarItemViewModel _shockCountStatusBarItem;
        private readonly StatusBarItemViewModel _analysisCountStatusBarItem;
        private readonly TimePositionStatusBarItemViewModel _timePositionStatusBarItem;
        private readonly ReadOnlyObservableCollection<StatusBarItemViewModel> _statusBarItems;

        /// <summary>
        /// At most one secondary report is accepted. _secondaryReportTimeShiftViewModel exists only
        /// when there is a secondary report and the view is not read-only, so consumers of
        /// SecondaryReportTimeShiftViewModel must allow null.
        /// </summary>
        private readonly IReportEntity _secondaryReport;
        private readonly TimeShiftViewModel _secondaryReportTimeShiftViewModel;

        public ICommand ScrollWaveformCommand
        {
            get
            {
                return _scrollWaveformCommand
                    ?? (_scrollWaveformCommand = new DelegateCommand<ScrollCommand>(
                        cmd => HandleExceptions(() => ScrollWaveform(cmd)),
                        CanScrollWaveform));
            }
        }

        /// <summary>
        /// Scrolling needs an attached viewer and no running async task.
        /// </summary>
        private bool CanScrollWaveform(ScrollCommand command)
        {
            return !AsyncTaskManager.HasRunningTasks
                && _viewerProxy.IsViewerSet;
        }

        private void ScrollWaveform(ScrollCommand command)
        {
            if (!CanScrollWaveform(command))
            {
                throw new InvalidOperationException();
            }

            // Any running playback is paused before the scroll is forwarded to the proxy.
            _viewerProxy.PausePlaying();
            _viewerProxy.ScrollWaveform(command);
        }

        public ICommand PlayOrPauseCommand
        {
            get
            {
                return _playOrPauseCommand ?? (_playOrPauseCommand = new DelegateCommand(
                    () => HandleExceptions(PlayOrPause),
                    CanPlayOrPause));
            }
        }

        private bool CanPlayOrPause()
        {
            return !AsyncTaskManager.HasRunningTasks && CanPlayWaveform;
        }

        private void PlayOrPause()
        {
            if (!CanPlayOrPause())
            {
                throw new InvalidOperationException();
            }

            // Toggles playback: pauses when the proxy reports IsPlaying, otherwise starts playing.
            // CanPlayWaveform, read from the proxy, decides whether either is allowed.
            if (_viewerProxy.IsPlaying)
            {
                _viewerProxy.PausePlaying();
            }
            else
            {
                _viewerProxy.PlayWaveform();
            }
        }

        public ICommand DeleteEventByIdCommand
        {
            get
            {
                return _deleteEventByIdCommand ?? (_deleteEventByIdCommand = new DelegateCommand<int?>(
                    id => HandleExceptions(() => DeleteEventById(id)),
                    CanDeleteEventById));
            }
        }

        /// <summary>
        /// Deletion is allowed only in a writable view with no running task, for an id the
        /// synchronizer knows as a case event, and only when that event's template is not a device
        /// event. The synchronizer is copied once, so all checks and the lookup use the same
        /// instance.
        /// </summary>
        private bool CanDeleteEventById(int? id)
        {
            var synchronizer = _synchronizer;
            return !AsyncTaskManager.HasRunningTasks
                && !IsReadOnlyMode
                && id.HasValue
                && synchronizer != null
                && synchronizer.IsCaseEvent(id.Value)
                && !synchronizer.GetEventByGeneratedId(id.Value).Template.IsDeviceEvent;
        }

        private void DeleteEventById(int? id)
        {
            var synchronizer = _synchronizer;
            // The extra null checks repeat parts of CanDeleteEventById so the local synchronizer
            // and id.Value below are known to be usable.
            if (!CanDeleteEventById(id) || synchronizer == null || !id.HasValue)
            {
                throw new InvalidOperationException();
            }

            // The viewer waits for user action while the confirmation box is open. The finally
            // block ends that state whether the user declines, confirms, or the deletion throws.
            _viewerProxy.StartWaitingForUserAction();

            try
            {
                DeleteEventWithConfirmation(synchronizer.GetEventByGeneratedId(id.Value));
            }
            finally
            {
                _viewerProxy.EndWaitingForUserAction();
            }
        }

        private void DeleteEventWithConfirmation(ICaseEventEntity eventToDelete)
        {
            // Shows a Yes/No box built from the event's single-line label. Only Yes deletes
            // through CaseAccessor; any other result leaves the case unchanged.
            var result = OnRequestDisplay(
                string.Format(Shared.Resources.LocalizableSharedStrings.EventListEventDeletingConfirmationFormatString, eventToDelete.GetFullSingleLineLabel()),
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation);

            if (result == MessageBoxResult.Yes)
            {
                CaseAccessor.DeleteCaseEvent(eventToDelete);
            }
        }

        public ICommand SetCPRPauseReasonCommand
        {
            get
            {
                return _setCPRPauseReasonCommand ?? (_setCPRPauseReasonCommand = new DelegateCommand<WaveformPositionDescriptor>(
                    t => HandleExceptions(() => SetCPRPauseReason(t)),
                    CanSetCPRPauseReason));
            }
        }

        /// <summary>
        /// Resolves the CPR stop event at the given position and opens the reason-for-pause popup
        /// for it.
        /// </summary>
        private void SetCPRPauseReason(WaveformPositionDescriptor position)
        {
            ICaseEventEntity stopEvent;
            if (!CanSetCPRPauseReason(position, out stopEvent))
            {
                throw new InvalidOperationException();
            }

            RequestReasonForPause(stopEvent);
        }

        private bool CanSetCPRPauseReason(WaveformPositionDescriptor position)
        {
            ICaseEventEntity stopEvent;
            return CanSetCPRPauseReason(position, out stopEvent);
        }

        /// <summary>
        /// Fails for a null position, read-only mode or a running task, and for a stop event whose
        /// template is a device event. stopEvent is always null when false is returned.
        /// </summary>
        private bool CanSetCPRPauseReason(WaveformPositionDescriptor position, out ICaseEventEntity stopEvent)
        {
            stopEvent = null;

            if (position == null || IsReadOnlyMode || AsyncTaskManager.HasRunningTasks)
            {
                return false;
            }

            stopEvent = TryFindRightStopEventByWaveformPosition(position);
            if (stopEvent == null || stopEvent.Template.IsDeviceEvent)
            {
                stopEvent = null;
                return false;
            }

            return true;
        }

        private ICaseEventEntity TryFindRightStopEventByWaveformPosition(WaveformPositionDescriptor position)
        {
            // An event id is tried first. When it names a case event, that event is returned only
            // if its CPR meaning is Stop; a case event with another meaning yields null without
            // trying the device time.
            if (position.EventId != null)
            {
                var synchronizer = _synchronizer;
                if (synchronizer != null && synchronizer.IsCaseEvent(position.EventId.Value))
                {
                    var stopEvent = synchronizer.GetEventByGeneratedId(position.EventId.Value);
                    return stopEvent.GetCPRMeaning() == EventCPRMeaning.Stop ? stopEvent : null;
                }
            }

            // An id that is not a case event, or a missing synchronizer, falls through to this
            // path. Here the annotation helper resolves the device time to the stop event of the
            // CPR pause containing it.
            if (position.DeviceTime != null)
            {
                return _waveformAnnotationHelper.GetStopCPREventByPositionInsideCPRPause(position.DeviceTime.Value);
            }

            return null;
        }

        public ICommand ChangeViewModeCommand
        {
            get
            {
                return _changeViewModeCommand ?? (_changeViewModeCommand = new DelegateCommand<ViewMode>(
                    m => HandleExceptions(() => ChangeViewMode(m)),
                    CanChangeViewMode));
            }
        }

        private bool CanChangeViewMode(ViewMode mode)
        {
            // Summary view is always allowed when idle. The continuous view is refused for a
            // report of type REPORT_TYPE_CONTINUOUS_SUMMARY.
            return !AsyncTaskManager.HasRunningTasks &&
                !(mode == ViewMode.Continuous && _reportEventSet.ReportEntity.Type == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY);
        }

        private void ChangeViewMode(ViewMode mode)
        {
            if (!CanChangeViewMode(mode))
            {
                throw new InvalidOperationException();
            }

            // Goes through the private ViewMode setter, which also resets the annotation mode and
            // may hide CPR events.
            ViewMode = mode;
        }

        public ICommand SelectNarrowerEcgScaleCommand
        {
            get
            {
                // Narrower and wider map to SelectPrevious and SelectNext of the ECG scale view
                // model. Both need an available ECG signal and a neighbouring scale in that
                // direction.
                return _selectNarrowerEcgScaleCommand
                    ?? (_selectNarrowerEcgScaleCommand = new DelegateCommand(
                        () => HandleExceptions(_ecgScaleSelectionViewModel.SelectPrevious),
                        CanSelectNarrowerEcgScale));
            }
        }

        public ICommand SelectWiderEcgScaleCommand
        {
            get
            {
                return _selectWiderEcgScaleCommand
                    ?? (_selectWiderEcgScaleCommand = new DelegateCommand(
                        () => HandleExceptions(_ecgScaleSelectionViewModel.SelectNext),
                        CanSelectWiderEcgScale));
            }
        }

        private bool CanSelectNarrowerEcgScale()
        {
            return !AsyncTaskManager.HasRunningTasks &&
                _ecgScaleSelectionViewModel.IsSignalAvailable &&
                _ecgScaleSelectionViewModel.CanSelectPrevious();
        }

        private bool CanSelectWiderEcgScale()
        {
            return !AsyncTaskManager.HasRunningTasks &&
                _ecgScaleSelectionViewModel.IsSignalAvailable &&
                _ecgScaleSelectionViewModel.CanSelectNext();
        }

        /// <summary>
        /// Field order matters in this constructor. _viewerProxy must exist before the sweep speed,
        /// scale and channel view models that capture it. _isCprFeatureEnabled must be set before
        /// the quick annotation options are enumerated. Every child view model must exist before
        /// RegisterEventHandlers subscribes to it.
        /// </summary>
        public ContinuousViewContainerViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings) : base(rootContext, caseAccessor, reportEntity, uiSettings)
        {
            try
            {
                _reportEventSet = caseAccessor.GetReportEventSet(reportEntity);
                _waveformAnnotationHelper = caseAccessor.GetWaveformAnnotationHelper(reportEntity);
                _cEventEraser = new CEventEraser(_waveformAnnotationHelper);

                // Configuration comes from the application-wide service locator. The same feature
                // settings decide both whether CPR features exist and whether ECG filtering is
                // offered.
                var featureSpecificSettings = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<CSS.ToolBox.ServiceLocator.Abstract.IConfigurationService>().Configuration.FeatureSpecificSettings;
                _isCprFeatureEnabled = featureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.EnableCPRAddInFeature);

               IsEcgFilteringEnabled = featureSpecificSettings.DeviceReportSettings.ArtifactFilterEnabled;

                _viewerProxy = new ContinuousViewerDelayedBoundProxy();

                // The sweep speed view model gets getter and setter delegates rather than the
                // proxy, so each read and write reaches _viewerProxy.SweepSpeed at call time.
                _sweepSpeedSelectionViewModel = new SweepSpeedSelectionViewModel(
                    rootContext,
                    () => _viewerProxy.SweepSpeed,
                    speed => { _viewerProxy.SweepSpeed = speed; });

                // creating ECHG filter options

                var ecgFilterOptionsList = new List<EcgFilterOption>()
                    {
                        new EcgFilterOption(LocalizableCaseViewStrings.CaseViewEcgFilterOptionUnfiltered, string.Empty, EcgFilterState.None)
                    };

                // When filtering is disabled, _ecgFilterManager stays null and only the unfiltered
                // option is offered. An exception while querying filters goes to ProcessException
                // and construction continues.
                if (IsEcgFilteringEnabled)
                {
                    try
                    {
                        _ecgFilterManager = EcgFilterManagerFactory.Create();

                        // The Select is lazy, so GetEcgFilterState runs for each active filter
                        // only while AddRange enumerates, still inside this try block.
                        var availableActiveFilterOptions = _ecgFilterManager.GetActiveFilters()
                            .Select(fd => new EcgFilterOption(fd.FilterName, fd.FilterId, HandleExceptions(() => GetEcgFilterState(fd.FilterId))));

                        // Filters whose state is None are dropped. NotProcessed filters are kept
                        // only when the report is open as writable, matching
                        // ApplySelectedEcgFilter, which refuses them otherwise. Example: active
                        // filters A (processed) and B (not processed) on a read-only report leave
                        // the options Unfiltered and A.
                        ecgFilterOptionsList.AddRange(availableActiveFilterOptions.Where(f => (f.State != EcgFilterState.None) && (f.State != EcgFilterState.NotProcessed || ReportEntity.EntityTreeManager.IsOpenAsWritable)));
                       
                    }
                    catch (Exception e)
                    {
                        ProcessException(e);
                    }
                }

                _ecgFilterOptions = ecgFilterOptionsList.ToArray();
               // The initial option is written to the field directly, so the
               // EcgFilterOptionSelected setter and its filter application do not run during
               // construction.
               _ecgFilterOptionSelected = _ecgFilterOptions.FirstOrDefault();


                var viewerSettings = new ViewerSettingsClass();
                // All scale view models share one ViewerSettingsClass instance and the same proxy.
                _scaleSelectionViewModels = new ObservableCollection<ScaleSelectionViewModel>(
                    Enum.GetValues(typeof(ScalableSignalType))
                        .Cast<ScalableSignalType>()
                        .Where(st => st != ScalableSignalType.Unknown)
                        .Select(st => new ScaleSelectionViewModel(viewerSettings, _viewerProxy, st)));

                // First throws if no entry has the ECG signal type; the ECG scale commands rely on
                // this entry.
                _ecgScaleSelectionViewModel = _scaleSelectionViewModels
                    .First(s => s.SignalType == ScalableSignalType.ECG);

                _channelControlViewModels = new ObservableCollection<ChannelControlViewModel>(
                    Enum.GetValues(typeof (RegionId))
                        .Cast<RegionId>()
                        .Where(ch => ch != RegionId.Undefined)
                        .Select(ch => new ChannelControlViewModel(_viewerProxy, ch)));

                _proposedGridCountValues = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };

                // These fields are assigned directly, not through their setters. The
                // AnnotationMode setter would stop the eraser, pick a default quick option from
                // options not loaded yet, and push an impedance view mode. The options are loaded
                // after the mode and before the default is chosen from them.
                _annotationMode = GetDefaultAnnotationMode();
                _quickAnnotationOptions = LoadQuickAnnotationOptions().ToArray();
                _selectedQuickAnnotationOption = GetDefaultQuickAnnotationOption();

                _cprBoundaryEventTypeOptionsViewModel = new CPRBoundaryEventTypeSelectionViewModel(rootContext, _waveformAnnotationHelper);

                _inactiveEventPopupViewModel = new InactiveEventPopupViewModel(rootContext, caseAccessor);

                // Every episode report of the parent device patient record gets a reference, and
                // null references are skipped. Each remaining value is created immediately, and
                // Dispose closes them all.
                _additionalDeviceEpisodes = reportEntity.ParentDevicePatientRecord.Reports
                    .Where(report => report.Type == ReportType.REPORT_EPISODE)
                    .Select(report => report.CreateDeviceEpisodeReference())
                    .Where(episodeRef => episodeRef != null)
                    .ToList();
                _additionalDeviceEpisodes.ForEach(episodeRef => episodeRef.CreateValueForcibly());

                var secondaryReports = reportEntity.SelectSecondaryReports();
                // More than one secondary report throws NotSupportedException. The catch below
                // turns that into a Dispose of the partly built object before rethrowing.
                if (secondaryReports.Length > 1)
                {
                    throw new NotSupportedException(NonLocalizableCaseViewStrings.ContinuousViewerSupportsOnlyOneSecondaryReportError);
                }
                _secondaryReport = secondaryReports.FirstOrDefault();

                if (_secondaryReport != null && !IsReadOnlyMode)
                {
                    _secondaryReportTimeShiftViewModel = new TimeShiftViewModel(
                        rootContext,
                        LocalizableCaseViewStrings.SecondaryReportTimeShiftLabel,
                        _secondaryReport,
                        ReportEntity,
                        UISettings.CreateSubBag("TimeShift"));
                }


                _eventTimelineViewModel = new EventTimelineViewModel(this, _reportEventSet);
                _navigationTimelineViewModel = new NavigationTimelineViewModel(rootContext, this, reportEntity);

                // The tooltip delegates format each item's current Value into a localized string
                // whenever a tooltip is needed.
                _shockCountStatusBarItem = new StatusBarItemViewModel(
                    LocalizableCaseViewStrings.ContinuousContainerStatusBarShocks,
                    item => string.Format(LocalizableCaseViewStrings.ContinuousContainerStatusBarShocksToolTipFormatString, item.Value));

                _analysisCountStatusBarItem = new StatusBarItemViewModel(
                    LocalizableCaseViewStrings.ContinuousContainerStatusBarAnalyses,
                    item => string.Format(LocalizableCaseViewStrings.ContinuousContainerStatusBarAnalysesToolTipFormatString, item.Value));

                _timePositionStatusBarItem = new TimePositionStatusBarItemViewModel();

                _statusBarItems = new ReadOnlyObservableCollection<StatusBarItemViewModel>(
                    new ObservableCollection<StatusBarItemViewModel>()
                        {
                            _shockCountStatusBarItem,
                            _analysisCountStatusBarItem,
                            _timePositionStatusBarItem
                        });

                // The initial counts and error status are computed before RegisterEventHandlers,
                // so the handlers only have to follow later changes. UISettings.Bind runs last,
                // after all fields used by the properties are assigned.
                UpdateShockAndAnalysisCounts();
                UpdateErrorStatus();
                RegisterEventHandlers();
                UISettings.Bind(this, true);
            }
            catch
            {
                // Any failure disposes the partly built instance through DebugHelper.LogExceptions
                // and rethrows the original exception. This is why Dispose and
                // UnregisterEventHandlers null-check fields that may not be assigned yet.
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        /// <summary>
        /// Attaches a new viewer or, with null, detaches the current one. Time adjustments reach
        /// the new viewer before the proxy switches to it, and the synchronizer is then rebuilt for
        /// it. The previous viewer returned by SetViewer is disposed last. Dispose uses the null
        /// form to tear down the viewer and the synchronizer.
        /// </summary>
        public void SetContinuousViewer(IContinuousViewer viewer)
        {
            HandleExceptions(() =>
            {
                var proxy = _viewerProxy;
                if (proxy != null)
                {
                    UpdateViewerTimeAdjustments(viewer);

                    var oldViewer = proxy.SetViewer(viewer);
                    SynchronizeViewerWithReport();

                    if (oldViewer != null)
                    {
                        oldViewer.Dispose();
                    }
                }
            });
        }

        /// <summary>
        /// Sends the record id and its ActualTimeAdjustmentInDays to the viewer. A null viewer, as
        /// when none is attached, is ignored.
        /// </summary>
        private static void SetViewerTimeAdjustment(IContinuousViewer viewer, IDevicePatientRecordEntity dpr)
        {
            if (viewer != null)
            {
                viewer.SetDateTimeAdjustment(dpr.Id, dpr.ActualTimeAdjustmentInDays);
            }
        }

        /// <summary>
        /// The primary report's record is always sent. The secondary report's record is sent only
        /// when it is a different record, so a shared record is not set twice.
        /// </summary>
        private void UpdateViewerTimeAdjustments(IContinuousViewer viewer)
        {
            if (viewer != null)
            {
                SetViewerTimeAdjustment(viewer, ReportEntity.ParentDevicePatientRecord);
                if (_secondaryReport != null && _secondaryReport.ParentDevicePatientRecord != ReportEntity.ParentDevicePatientRecord)
                {
                    SetViewerTimeAdjustment(viewer, _secondaryReport.ParentDevicePatientRecord);
                }
            }
        }

        /// <summary>
        /// The old synchronizer is disposed before a new one is built. Without both a viewer and a
        /// report entity, _synchronizer stays null, and callers such as ProcessUserAction treat
        /// that as nothing to do.
        /// </summary>
        private void SynchronizeViewerWithReport()
        {
            if (_synchronizer != null)
            {
                _synchronizer.Dispose();
                _synchronizer = null;
            }

            var viewer = _viewerProxy.Viewer;
            var entity = ReportEntity;
            if (viewer != null && entity != null)
            {
                _synchronizer = new ContinuousViewerCaseDataSynchronizer(viewer, entity, _reportEventSet);
            }
        }

        /// <summary>
        /// Each subscription here has a matching removal in UnregisterEventHandlers. CPR data is
        /// subscribed only when the report has it. The secondary report's record is subscribed only
        /// when it differs from the primary one, so Dpr_OnChanged is attached once per record.
        /// </summary>
        private void RegisterEventHandlers()
        {
            RootContext.HasBlockingPopupChanged += RootContextHasBlockingPopupChanged;

            _waveformAnnotationHelper.ReasonForCPRPauseRequested += WaveformAnnotationHelperReasonForCPRPauseRequested;
            _waveformAnnotationHelper.InitialRhythmAnnotationRequested += WaveformAnnotationHelperInitialRhythmAnnotationRequested;

            _viewerProxy.IsViewerSetChanged += ViewerProxyIsViewerSetChanged;
            _viewerProxy.IsPlayingChanged += ViewerProxyIsPlayingChanged;
            _viewerProxy.PausePositionChanged += ViewerProxyPausePositionChanged;
            _viewerProxy.ViewportChanged += ViewerProxyViewportChanged;
            _viewerProxy.CurrentWaveformPositionChanged += ViewerProxyCurrentWaveformPositionChanged;

            _reportEventSet.ItemAdded += ReportEventSetCollectionChanged;
            _reportEventSet.ItemDeleted += ReportEventSetCollectionChanged;

            if (ReportEntity.HasCPRData)
            {
                ReportEntity.CPRData.Changed += CPRDataChanged;
            }
            ReportEntity.ParentDevicePatientRecord.Changed += Dpr_OnChanged;

            _cprBoundaryEventTypeOptionsViewModel.IsActiveChanging += NonBlockingPopupIsActiveChanging;
            _inactiveEventPopupViewModel.IsActiveChanging += NonBlockingPopupIsActiveChanging;

            _eventTimelineViewModel.TimelineNavigation += TimelineViewModelTimelineNavigation;
            _navigationTimelineViewModel.TimelineNavigation += TimelineViewModelTimelineNavigation;

            if (_secondaryReport != null && _secondaryReport.ParentDevicePatientRecord != ReportEntity.ParentDevicePatientRecord)
            {
                _secondaryReport.ParentDevicePatientRecord.Changed += Dpr_OnChanged;
            }
         
        }

        /// <summary>
        /// Each source is null-checked because this also runs from Dispose after a failed
        /// constructor.
        /// </summary>
        private void UnregisterEventHandlers()
        {
            RootContext.HasBlockingPopupChanged -= RootContextHasBlockingPopupChanged;

            if (_waveformAnnotationHelper != null)
            {
                _waveformAnnotationHelper.ReasonForCPRPauseRequested -= WaveformAnnotationHelperReasonForCPRPauseRequested;
                _waveformAnnotationHelper.InitialRhythmAnnotationRequested -= WaveformAnnotationHelperInitialRhythmAnnotationRequested;
            }

            if (_viewerProxy != null)
            {
                _viewerProxy.IsViewerSetChanged -= ViewerProxyIsViewerSetChanged;
                _viewerProxy.IsPlayingChanged -= ViewerProxyIsPlayingChanged;
                _viewerProxy.PausePositionChanged -= ViewerProxyPausePositionChanged;
                _viewerProxy.ViewportChanged -= ViewerProxyViewportChanged;
                _viewerProxy.CurrentWaveformPositionChanged -= ViewerProxyCurrentWaveformPositionChanged;
            }

            if (_reportEventSet != null)
            {
                _reportEventSet.ItemAdded -= ReportEventSetCollectionChanged;
                _reportEventSet.ItemDeleted -= ReportEventSetCollectionChanged;
            }

            if (ReportEntity != null)
            {
                if (ReportEntity.HasCPRData)
                {
                    ReportEntity.CPRData.Changed -= CPRDataChanged;
                }
                ReportEntity.ParentDevicePatientRecord.Changed -= Dpr_OnChanged;
            }

            if (_cprBoundaryEventTypeOptionsViewModel != null)
            {
                _cprBoundaryEventTypeOptionsViewModel.IsActiveChanging -= NonBlockingPopupIsActiveChanging;
            }

            if (_inactiveEventPopupViewModel != null)
            {
                _inactiveEventPopupViewModel.IsActiveChanging -= NonBlockingPopupIsActiveChanging;
            }

            if (_eventTimelineViewModel != null)
            {
                _eventTimelineViewModel.TimelineNavigation -= TimelineViewModelTimelineNavigation;
            }

            if (_navigationTimelineViewModel != null)
            {
                _navigationTimelineViewModel.TimelineNavigation -= TimelineViewModelTimelineNavigation;
            }

            if (_secondaryReport != null)
            {
                _secondaryReport.ParentDevicePatientRecord.Changed -= Dpr_OnChanged;
            }
        }

        /// <summary>
        /// Any erase drag is stopped, and CanFreezeViewer mirrors whether a blocking popup is
        /// shown. When one appears, both non-blocking popups are closed and the viewer starts
        /// waiting for user action. When it goes away, the wait ends.
        /// </summary>
        private void RootContextHasBlockingPopupChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            _cEventEraser.StopErasing();
            CanFreezeViewer = e.NewValue;
            if (e.NewValue)
            {
                CPRBoundaryEventTypeOptionsViewModel.IsActive = false;
                InactiveEventPopupViewModel.IsActive = false;
                _viewerProxy.StartWaitingForUserAction();
            }
            else
            {
                _viewerProxy.EndWaitingForUserAction();
            }
        }

        /// <summary>
        /// Non-blocking popups bracket their active period the same way: the viewer waits while
        /// they are open and stops waiting when they close.
        /// </summary>
        private void NonBlockingPopupIsActiveChanging(object sender, PropertyChangingNonCancelableEventArgs<bool> e)
        {
            if (e.NewValue)
            {
                _viewerProxy.StartWaitingForUserAction();
            }
            else
            {
                _viewerProxy.EndWaitingForUserAction();
            }
        }

        private void ViewerProxyIsPlayingChanged(object sender, ViewerPropertyChangedEventArgs<bool> e)
        {
            // IsPlaying reads the proxy, so a notification is enough. The marker is announced too,
            // because MarkerPosition and MarkerType depend on whether playback runs.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.IsPlaying));
            OnMarkerChanged();
        }

        private void ViewerProxyPausePositionChanged(object sender, ViewerPropertyChangedEventArgs<DateTime> e)
        {
            // While playing, the marker follows the current position, so pause position changes
            // matter only when paused.
            if (!IsPlaying)
            {
                OnMarkerChanged();
            }
        }

        private void ViewerProxyCurrentWaveformPositionChanged(object sender, ViewerPropertyChangedEventArgs<DateTime> e)
        {
            // The elapsed time in the status bar follows every position change. The marker moves
            // only while playing, since otherwise it shows the pause position.
            UpdateFormattedElapsedTime();
            if (IsPlaying)
            {
                OnMarkerChanged();
            }
        }

        private void ReportEventSetCollectionChanged(object sender, EventArgs e)
        {
            // Shock and analysis counts are recomputed from the whole event set on each add or
            // delete.
            UpdateShockAndAnalysisCounts();
        }

        private void ViewerProxyViewportChanged(object sender, EventArgs e)
        {
            OnViewportBoundsChanged();
        }

        private void WaveformAnnotationHelperReasonForCPRPauseRequested(object sender, ReasonForCPRPauseRequestedEventArgs e)
        {
            RequestReasonForPause(e.EventEntity);
        }

        private void WaveformAnnotationHelperInitialRhythmAnnotationRequested(object sender, EventArgs e)
        {
            // The initial rhythm popup is queued as a blocking popup and removes itself from the
            // root context when it finishes.
            var popup = new InitialRhythmAnnotationViewModel(RootContext, CaseAccessor.CaseEntity);
            popup.Finished += (s, args) => RootContext.RemoveBlockingPopupViewModel(popup);

            RootContext.EnqueueBlockingPopupViewModel(popup);
        }

        private void ViewerProxyIsViewerSetChanged(object sender, EventArgs e)
        {
            // Runs only when a viewer becomes set. Properties marked
            // DependsOnViewerAdapterProperty read through the proxy, so every public instance
            // property carrying that attribute is found by reflection and announced as changed.
            // Timeline, viewport and marker notifications, the elapsed time and a sweep speed
            // refresh follow.
            if (!_viewerProxy.IsViewerSet)
            {
                return;
            }

            var viewerDependePropertyNames = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(prop => prop.GetCustomAttributes(typeof(DependsOnViewerAdapterPropertyAttribute), false).Any())
                .Select(prop => prop.Name)
                .ToList();
            viewerDependePropertyNames.ForEach(NotifyPropertyChanged);

            OnTimelineBoundsChanged();
            OnViewportBoundsChanged();
            OnMarkerChanged();
            UpdateFormattedElapsedTime();
            _sweepSpeedSelectionViewModel.Refresh();
        }

        private void TimelineViewModelTimelineNavigation(object sender, TimelineNavigationEventArgs e)
        {
            // Both timelines navigate with a pause-position reset; the event args decide whether
            // one second of lead is subtracted.
            SetCurrentWaveformPosition(e.NavigationPositionDeviceTime, true, e.NavigateWithOffset);
        }

        protected override void OnTimeAdjustmentChanged()
        {
            // A time adjustment change shifts the device-time axis, so the timeline bounds are
            // announced again.
            OnTimelineBoundsChanged();
        }

        private void Dpr_OnChanged(object sender, ObroRo.CodeStatDataModel.Events.ChangedEventArgs e)
        {
            // The sender is the record whose Changed fired, either the primary record or a
            // distinct secondary one. Its new time adjustment is pushed into the current viewer,
            // the gap error is checked again, and the timeline bounds are announced again.
            SetViewerTimeAdjustment(_viewerProxy.Viewer, (IDevicePatientRecordEntity)sender);
            UpdateErrorStatus();
            OnTimelineBoundsChanged();
        }

        private void UpdateErrorStatus()
        {
            // ErrorText is set whenever the merged report contains long gaps and is cleared to
            // null otherwise.
            var errorText = ReportMergeHelper.ContainsLongGaps(ReportEntity) ?
                string.Format(LocalizableCaseViewStrings.MergedReportContainsLongGapsErrorFormatString, Constants.MaxGapBetweenMergedReports) : null;

            // QuickFixErrorCommand is created once, and only in writable mode while an error
            // exists. Later calls keep the existing command, and clearing ErrorText does not
            // remove it.
            if (errorText != null && !IsReadOnlyMode && QuickFixErrorCommand == null)
            {
                QuickFixErrorCommand = new NamedCommand(
                    new DelegateCommand(() => HandleExceptions(FixReportsGap), CanFixReportsGap),
                    LocalizableCaseViewStrings.ContinuousContainerFixMergedReportsGapCommandText);
            }

            ErrorText = errorText;
        }

        private void FixReportsGap()
        {
            if (!CanFixReportsGap())
            {
                throw new InvalidOperationException();
            }

            // The shift is the difference in days between the primary report's adjusted start and
            // the secondary report's raw device start. It is stored as a user time adjustment on
            // the secondary report's record inside an editing scope. Example: an adjusted primary
            // start of 12:00 and a secondary device start of 06:00 on the same day give 0.25 days.
            var shift = (ReportEntity.GetReportStartAdjustedTime() - _secondaryReport.GetReportStartDeviceTime()).TotalDays;

            using (_secondaryReport.EntityTreeManager.StartEditing())
            {
                _secondaryReport.ParentDevicePatientRecord.UserTimeAdjustmentInDays = shift;
                _secondaryReport.ParentDevicePatientRecord.TimeAdjustmentType = TimeAdjustmentType.User;
            }
        }

        private bool CanFixReportsGap()
        {
            // Needs a secondary report, writable mode, no blocking popup and no running task.
            // UpdateErrorStatus builds the command that uses this check.
            return !RootContext.HasBlockingPopup
                && !AsyncTaskManager.HasRunningTasks
                && !IsReadOnlyMode
                && _secondaryReport != null;
        }

        /// <summary>
        /// Runs only once. With disposing true, it first detaches and disposes the viewer and
        /// synchronizer, then removes subscriptions, closes the extra device episodes and disposes
        /// child view models. The base Dispose runs in the finally block even if one of those steps
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            try
            {
                if (disposing)
                {
                    SetContinuousViewer(null);
                    UnregisterEventHandlers();

                    if (_additionalDeviceEpisodes != null)
                    {
                        _additionalDeviceEpisodes.ForEach(episodeRef => episodeRef.Close());
                    }

                    if (_scaleSelectionViewModels != null)
                    {
                        _scaleSelectionViewModels.ForEach(s => s.Dispose());
                    }

                    if (_channelControlViewModels != null)
                    {
                        _channelControlViewModels.ForEach(s => s.Dispose());
                    }

                    if (_eventTimelineViewModel != null)
                    {
                        _eventTimelineViewModel.Dispose();
                    }

                    if (_navigationTimelineViewModel != null)
                    {
                        _navigationTimelineViewModel.Dispose();
                    }

                    if (_sweepSpeedSelectionViewModel != null)
                    {
                        _sweepSpeedSelectionViewModel.Dispose();
                    }

                    if (_secondaryReportTimeShiftViewModel != null)
                    {
                        _secondaryReportTimeShiftViewModel.Dispose();
                    }


                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Stops erasing and playback, then moves the proxy position. With withOffset one second is
        /// subtracted, so navigating to 10:00:30 places the position at 10:00:29.
        /// resetPausePosition also resets the pause marker. The result is always true.
        /// </summary>
        public override bool SetCurrentWaveformPosition(DateTime positionDeviceTime, bool resetPausePosition, bool withOffset)
        {
            StopAnimation();

            if (withOffset)
            {
                positionDeviceTime -= TimeSpan.FromSeconds(1);
            }

            _viewerProxy.CurrentWaveformPosition = positionDeviceTime;
            if (resetPausePosition)
            {
                _viewerProxy.ResetPausePosition();
            }

            return true;
        }

        /// <summary>
        /// Called before programmatic navigation: ends an erase drag and pauses playback.
        /// </summary>
        public override void StopAnimation()
        {
            _cEventEraser.StopErasing();
            _viewerProxy.PausePlaying();
        }

        public override void OnColorSchemeChanged()
        {
            base.OnColorSchemeChanged();
            _navigationTimelineViewModel.RefreshColorScheme();
        }

        private void RequestReasonForPause(ICaseEventEntity stopEvent)
        {
            // When the stop event has a device time outside the visible viewport, the waveform is
            // moved there first, with the one-second offset and without resetting the pause
            // position. The reason popup is then queued as blocking and removes itself when
            // finished.
            if (stopEvent.DeviceTime != null && !ViewportBounds.Contains(stopEvent.DeviceTime.Value))
            {
                SetCurrentWaveformPosition(stopEvent.DeviceTime.Value, false, true);
            }

            var popup = new ReasonForCPRPauseBlockingPopupViewModel(RootContext, stopEvent);
            popup.Finished += (s, e) => RootContext.RemoveBlockingPopupViewModel(popup);
            RootContext.EnqueueBlockingPopupViewModel(popup);
        }

        public ICollection<IDeviceEpisodeReference> AdditionalDeviceEpisodes
        {
            // Returns a read-only wrapper over the live list, not a copy.
            get { return _additionalDeviceEpisodes.AsReadOnly(); }
        }

        public IReportEntity SecondaryReport
        {
            get { return _secondaryReport; }
        }

        public IReportEventSetEx ReportEventSet
        {
            get { return _reportEventSet; }
        }

        /// <summary>
        /// Bound to the UI property bag with default 1. Reads and writes go to the proxy, and the
        /// equality check avoids both a redundant write and a redundant notification.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "1")]
        [DependsOnViewerAdapterProperty]
        public int GridCount
        {
            get { return _viewerProxy.GridCount; }
            set
            {
                if (_viewerProxy.GridCount == value)
                {
                    return;
                }

                _viewerProxy.GridCount = value;
                NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.GridCount));
            }
        }

        /// <summary>
        /// Same pattern as GridCount, with a UI property bag default of 50.
        /// </summary>
        [DependsOnViewerAdapterProperty]
        [BoundWithUIPropertyBag(DefaultValue = "50")]
        public int AudioVolumePercents
        {
            get { return _viewerProxy.AudioVolumePercents; }
            set
            {
                if (_viewerProxy.AudioVolumePercents == value)
                {
                    return;
                }

                _viewerProxy.AudioVolumePercents = value;
                NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.AudioVolumePercents));
            }
        }

        [DependsOnViewerAdapterProperty]
        public bool HasAudio
        {
            get { return _viewerProxy.HasAudio; }
        }

        /// <summary>
        /// On an actual change, the annotation mode returns to its default and CPR events are
        /// hidden when switching to Summary; only then is the proxy switched. SingleGridDuration is
        /// recomputed afterwards, because it is null outside the continuous view.
        /// </summary>
        [DependsOnViewerAdapterProperty]
        public ViewMode ViewMode
        {
            get { return _viewerProxy.ViewMode; }
            private set
            {
                if (_viewerProxy.ViewMode == value)
                {
                    return;
                }

                AnnotationMode = GetDefaultAnnotationMode();

                if (value == ViewMode.Summary)
                {
                    AreCPREventsShown = false;
                }

                _viewerProxy.ViewMode = value;
                NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.ViewMode));
                UpdateSingleGridDuration();
            }
        }

        /// <summary>
        /// Both flags are declared as depending on ViewMode, and each compares the proxy's current
        /// mode.
        /// </summary>
        [DependsOnProperty("ViewMode")]
        public bool IsContinuousCompleteViewSelected
        {
            get { return _viewerProxy.ViewMode == ViewMode.Continuous; }
        }

        [DependsOnProperty("ViewMode")]
        public bool IsContinuousSummaryViewSelected
        {
            get { return _viewerProxy.ViewMode == ViewMode.Summary; }
        }

        public IEnumerable<int> ProposedGridCountValues
        {
            get { return _proposedGridCountValues; }
        }

        [DependsOnViewerAdapterProperty]
        public ImpedanceView ImpedanceViewMode
        {
            get { return _viewerProxy.ImpedanceViewMode; }
            set
            {
                if (_viewerProxy.ImpedanceViewMode == value)
                {
                    return;
                }

                _viewerProxy.ImpedanceViewMode = value;
                NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.ImpedanceViewMode));
            }
        }

        public ObservableCollection<ScaleSelectionViewModel> ScaleSelectionViewModels
        {
            get { return _scaleSelectionViewModels; }
        }

        public ObservableCollection<ChannelControlViewModel> ChannelControlViewModels
        {
            get { return _channelControlViewModels; }
        }

        [DependsOnViewerAdapterProperty]
        public bool CanPlayWaveform
        {
            get { return _viewerProxy.CanPlayWaveform; }
        }

        [DependsOnViewerAdapterProperty]
        public bool IsPlaying
        {
            get { return _viewerProxy.IsPlaying; }
        }

        /// <summary>
        /// Showing or hiding CPR events returns the annotation mode to its default. When turning
        /// them on, the impedance channel is shown if it can be. Single finds exactly one such
        /// channel, because the constructor builds one per RegionId other than Undefined.
        /// </summary>
        [DependsOnViewerAdapterProperty]
        public bool AreCPREventsShown
        {
            get { return _viewerProxy.AreCPREventsShown; }
            set
            {
                if (_viewerProxy.AreCPREventsShown == value)
                {
                    return;
                }

                _viewerProxy.AreCPREventsShown = value;

                AnnotationMode = GetDefaultAnnotationMode();

                if (value)
                {
                    var impedanceChannelViewModel = _channelControlViewModels
                        .Single(x => x.Channel == RegionId.Impedance);
                    impedanceChannelViewModel.IsShown = impedanceChannelViewModel.CanBeShown;
                }

                NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.AreCPREventsShown));
            }
        }

        /// <summary>
        /// False when the CPR feature is off or the report has no CPR data. Otherwise true if the
        /// CPR result was processed successfully with CDAC or with VDAC.
        /// </summary>
        public bool AreCPREventsAvailable
        {
            get
            {
                if (!_isCprFeatureEnabled || !ReportEntity.HasCPRData)
                {
                    return false;
                }

                var cprdata = ReportEntity.CPRData.CVDACResult;
                return cprdata.IsSuccessfullyProcessedWithCDAC || cprdata.IsSuccessfullyProcessedWithVDAC;
            }
        }

        public bool CanEditCPREvents
        {
            get { return !IsReadOnlyMode && AreCPREventsAvailable; }
        }

        private void CPRDataChanged(object sender, ObroRo.CodeStatDataModel.Events.ChangedEventArgs e)
        {
            // Both properties read ReportEntity.CPRData, so both are announced again when it
            // changes.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.AreCPREventsAvailable));
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.CanEditCPREvents));
        }

        public EventTimelineViewModel EventTimelineViewModel
        {
            get { return _eventTimelineViewModel; }
        }

        public NavigationTimelineViewModel NavigationTimelineViewModel
        {
            get { return _navigationTimelineViewModel; }
        }

        private bool _canFreezeViewer;

        /// <summary>
        /// True while a blocking popup is shown; only RootContextHasBlockingPopupChanged sets it.
        /// </summary>
        public bool CanFreezeViewer
        {
            get { return _canFreezeViewer; }
            private set { ChangeValueProperty(ReflectionHelper.GetPropertyName(this, x => x.CanFreezeViewer), ref _canFreezeViewer, value); }
        }

        private TimeSpan? _singleGridDuration;
        public TimeSpan? SingleGridDuration
        {
            get { return _singleGridDuration; }
            private set { ChangeNullableProperty(ReflectionHelper.GetPropertyName(this, x => x.SingleGridDuration), ref _singleGridDuration, value); }
        }

        private void UpdateSingleGridDuration()
        {
            // Defined only in the continuous view, as the viewport duration divided by GridCount
            // through TimeSpanHelper.DivideBy. In Summary it is null.
            SingleGridDuration = ViewMode == ViewMode.Continuous
                ? TimeSpanHelper.DivideBy(ViewportBounds.Duration, GridCount)
                : (TimeSpan?)null;
        }

        private readonly SweepSpeedSelectionViewModel _sweepSpeedSelectionViewModel;
        public SweepSpeedSelectionViewModel SweepSpeedSelectionViewModel
        {
            get { return _sweepSpeedSelectionViewModel; }
        }

        public TimeShiftViewModel SecondaryReportTimeShiftViewModel
        {
            get { return _secondaryReportTimeShiftViewModel; }
        }

        /// <summary>
        /// Set once in the constructor from DeviceReportSettings.ArtifactFilterEnabled.
        /// </summary>
        public bool IsEcgFilteringEnabled { get; private set; }

        public IEnumerable<EcgFilterOption> EcgFilterOptions
        {
            get { return _ecgFilterOptions; }
        }

        public EcgFilterOption EcgFilterOptionSelected
        {
            get
            {
                return _ecgFilterOptionSelected;
            }

            // Assigning a different option stores and announces it, then tries to apply it. When
            // ApplySelectedEcgFilter returns false, the previous option is restored later. That
            // happens for a null option, for a NotProcessed filter on a read-only report, and when
            // the user declines the confirmation.
            set
            {
                var originValue = _ecgFilterOptionSelected;

                if (!ChangeRefProperty(ReflectionHelper.GetPropertyName(this, x => x.EcgFilterOptionSelected), ref _ecgFilterOptionSelected, value))
                {
                    return;
                }

                if (ApplySelectedEcgFilter())
                {
                    return;
                }

                // The restore is queued at ContextIdle on the current dispatcher instead of done
                // inline. The binding that is pushing the new value therefore finishes first, and
                // then receives the old value through the change notification.
                Action postponedOperation = () => ChangeRefProperty(
                    ReflectionHelper.GetPropertyName(this, x => x.EcgFilterOptionSelected),
                    ref _ecgFilterOptionSelected,
                    originValue);
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                    postponedOperation,
                    System.Windows.Threading.DispatcherPriority.ContextIdle);
            }
        }

        private bool ApplySelectedEcgFilter()
        {
            var filterOption = EcgFilterOptionSelected;

            if (filterOption == null)
            {
                return false;
            }

            // Only NotProcessed filters need checks here: a read-only report shows a status
            // message and refuses, and otherwise the user must answer Yes.
            if (filterOption.State == EcgFilterState.NotProcessed)
            {
                if (!ReportEntity.EntityTreeManager.IsOpenAsWritable)
                {
                    OnStatusDisplay(LocalizableCaseViewStrings.CaseViewEcgFilterReadOnly, MessageBoxImage.Exclamation);
                    return false;
                }

                if (OnRequestDisplay(LocalizableCaseViewStrings.CaseViewEcgFilterConfirmation, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            // Processed and unfiltered options go straight to the operation. True means the
            // operation was started, not that filtering succeeded.
            ApplyEcgFilterAsync(filterOption, false);
            return true;
        }

        private EcgFilterState GetEcgFilterState(string filterId)
        {
            // The empty id of the unfiltered option maps to None without touching
            // _ecgFilterManager, which is null when filtering is disabled. Any other id is looked
            // up, and the report's device episode is checked against that filter's id and version.
            if (filterId == string.Empty)
            {
                return EcgFilterState.None;
            }

            var filterDescriptor = _ecgFilterManager.GetFilterDescriptor(filterId);
            var isFiltered = _ecgFilterManager.IsDeviceEpisodeFiltered(ReportEntity, filterDescriptor.FilterId, filterDescriptor.FilterVersion);

            if (!isFiltered)
            {
                return EcgFilterState.NotProcessed;
            }

            return EcgFilterState.Processed;
        }

        public void ApplyEcgFilterAsync(EcgFilterOption filterOption, bool forceReApply)
        {
            // Runs ApplyEcgFilterInternal in a non-cancellable blocking operation titled with the
            // option label. When it returns false, the selection falls back to the first option,
            // the unfiltered one. If that changes the selection, it passes through the setter
            // again and reattaches the episode with the empty filter id.
            var operation = new NonCancellableBlockingOperationViewModel<bool>(
                RootContext,
                string.Format(LocalizableCaseViewStrings.CaseViewEcgFilterApplyingTitle, filterOption.Label),
                string.Format(LocalizableCaseViewStrings.CaseViewEcgFilterApplyingFailed, filterOption.Label),
                dispatcher => ApplyEcgFilterInternal(filterOption, forceReApply),
                success => { if (!success) EcgFilterOptionSelected = EcgFilterOptions.FirstOrDefault(); });

            operation.StartOperation();
        }

        private bool ApplyEcgFilterInternal(EcgFilterOption filterOption, bool forceReApply)
        {
            var success = true;

            // Refiltering happens only for a NotProcessed option or when forceReApply is set. A
            // failure is reported through ProcessException and makes the result false.
            if (filterOption.State == EcgFilterState.NotProcessed || forceReApply)
            {
                try
                {
                    _ecgFilterManager.ReFilterDeviceEpisode(filterOption.FilterId, ReportEntity);
                }
                catch (Exception e)
                {
                    ProcessException(e);
                    success = false;
                }
            }

            // The option's State is refreshed in every case, including after a failed refilter.
            HandleExceptions(() => filterOption.State = GetEcgFilterState(filterOption.FilterId));

            var viewer = _viewerProxy.Viewer;
            // The episode is reattached with the option's filter id only on success and with a
            // viewer present. The same time adjustment and synchronizer rebuild that
            // SetContinuousViewer performs follow, because the attach replaces what the viewer
            // shows.
            if (success && viewer != null)
            {
                try
                {
                    viewer.AttachDeviceEpisode(DeviceEpisode.Value, filterOption.FilterId);
                    UpdateViewerTimeAdjustments(viewer);
                    SynchronizeViewerWithReport();
                }
                catch (Exception e)
                {
                    ProcessException(e);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// EcgFilterId returns the empty id for the unfiltered option, while EcgFilterName is null
        /// for it, so only a real filter's label is shown.
        /// </summary>
        [DependsOnProperty("EcgFilterOptionSelected")]
        public string EcgFilterId
        {
            get
            {
                var eco = EcgFilterOptionSelected;
                return eco == null ? null : eco.FilterId;
            }
        }

        [DependsOnProperty("EcgFilterOptionSelected")]
        public string EcgFilterName
        {
            get
            {
                var eco = EcgFilterOptionSelected;
                return (eco == null || eco.FilterId == string.Empty) ? null : eco.Label;
            }
        }

        public event EventHandler TimelineBoundsChanged;
        public event EventHandler ViewportBoundsChanged;
        public event EventHandler MarkerChanged;

        private void OnTimelineBoundsChanged()
        {
            // PropertyChanged for the bound property is raised first, then the ITimelineProvider
            // event. The viewport variant below also recomputes SingleGridDuration.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.TimelineBounds));

            if (TimelineBoundsChanged != null)
            {
                TimelineBoundsChanged(this, EventArgs.Empty);
            }
        }

        private void OnViewportBoundsChanged()
        {
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.ViewportBounds));
            UpdateSingleGridDuration();

            if (ViewportBoundsChanged != null)
            {
                ViewportBoundsChanged(this, EventArgs.Empty);
            }
        }

        private void OnMarkerChanged()
        {
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.MarkerPosition));
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.MarkerType));

            if (MarkerChanged != null)
            {
                MarkerChanged(this, EventArgs.Empty);
            }
        }

        public TimeInterval TimelineBounds
        {
            get
            {
                // The waveform span comes from the proxy, and a negative span is clamped to zero.
                // A start of 10:05 with an end of 10:00 yields a zero-length interval starting at
                // 10:05.
                var start = _viewerProxy.WaveformStart;
                var duration = _viewerProxy.WaveformEnd - start;
                return new TimeInterval(start, duration >= TimeSpan.Zero ? duration : TimeSpan.Zero);
            }
        }

        public TimeInterval ViewportBounds
        {
            get { return new TimeInterval(_viewerProxy.ViewportStartPosition, _viewerProxy.ViewportWidth); }
        }

        public DateTime MarkerPosition
        {
            // Shows the live playback position while playing and the pause position otherwise;
            // MarkerType reports which of the two it is.
            get { return _viewerProxy.IsPlaying ? _viewerProxy.CurrentWaveformPosition : _viewerProxy.PausePosition; }
        }

        public TimelineMarkerType MarkerType
        {
            get
            {
                return _viewerProxy.IsPlaying
                    ? TimelineMarkerType.PlaybackPosition
                    : TimelineMarkerType.PausePosition;
            }
        }

        public ReadOnlyObservableCollection<StatusBarItemViewModel> StatusBarItems
        {
            get { return _statusBarItems; }
        }

        private void UpdateFormattedElapsedTime()
        {
            // Passes the whole timeline and the current position to the time position item.
            _timePositionStatusBarItem.Update(TimelineBounds, _viewerProxy.CurrentWaveformPosition);
        }

        private void UpdateShockAndAnalysisCounts()
        {
            // Counts SHOCK plus SHOCK_ADV events and ANALYSIS_START plus ANALYSIS_IN_PROGRESS
            // events over the whole event set and shows them as text.
            var shockEventCount = _reportEventSet.Count(e => e.Type == EventType.SHOCK || e.Type == EventType.SHOCK_ADV);
            var analysisEventCount = _reportEventSet.Count(e => e.Type == EventType.ANALYSIS_START || e.Type == EventType.ANALYSIS_IN_PROGRESS);

            _shockCountStatusBarItem.Value = shockEventCount.ToString();
            _analysisCountStatusBarItem.Value = analysisEventCount.ToString();
        }

        /// <summary>
        /// Marker attribute, not inherited. ViewerProxyIsViewerSetChanged raises PropertyChanged
        /// for every public property carrying it when a viewer is attached.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
        public sealed class DependsOnViewerAdapterPropertyAttribute : Attribute
        {
        }

        #region Annotations support

        /// <summary>
        /// Yields the options in a fixed order: a placeholder with no event creator, then seven CPR
        /// quick annotations only when the CPR feature is enabled, then one option per configured
        /// user annotation text. The constructor materializes the list once with ToArray, so later
        /// configuration changes are not seen.
        /// </summary>
        private IEnumerable<QuickAnnotationOption> LoadQuickAnnotationOptions()
        {
            yield return new QuickAnnotationOption(LocalizableCaseViewStrings.ContinuousContainerSelectAnnotationText, null);

            if (_isCprFeatureEnabled)
            {
                yield return CreateQuickCPRAnnotationOption(EventCPRMeaning.CompressionsAdjustPadPosition);
                yield return CreateQuickCPRAnnotationOption(EventCPRMeaning.ShockRemovePadsFromVictim);
                yield return CreateQuickCPRAnnotationOption(EventCPRMeaning.ShockContinueCPRWhilePlacingPads);
                yield return CreateQuickCPRAnnotationOption(EventCPRMeaning.CompressionsPushHarderFaster);
                yield return CreateQuickCPRAnnotationOption(EventCPRMeaning.CompressionsPositionNotOptimal);
                yield return CreateQuickCPRAnnotationOption(EventCPRMeaning.CompressionsRateOptimal);
                yield return CreateQuickCPRAnnotationOption(EventCPRMeaning.Stop);
            }

            var userAnnotations = ReportEntity.RepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.UserAnnotation);
            foreach (ISelectionItemEntity userAnnotation in userAnnotations)
            {
                yield return CreateQuickUserAnnotationOption(userAnnotation.Text);
            }
        }

        private QuickAnnotationOption CreateQuickCPRAnnotationOption(EventCPRMeaning cprMeaning)
        {
            // The creator lambdas call _waveformAnnotationHelper with the clicked device time and
            // the captured meaning or text.
            return new QuickAnnotationOption(cprMeaning.ToLocalizedString(), deviceTime => _waveformAnnotationHelper.CreateCPRAnnotation(deviceTime, cprMeaning));
        }

        private QuickAnnotationOption CreateQuickUserAnnotationOption(string annotationText)
        {
            return new QuickAnnotationOption(annotationText, deviceTime => _waveformAnnotationHelper.CreateUserAnnotation(deviceTime, annotationText));
        }

        /// <summary>
        /// With no synchronizer nothing is done and success is reported. The work runs inside
        /// HandleExceptions through locals, because a lambda cannot capture out parameters.
        /// </summary>
        public void ProcessUserAction(ViewerUserAction action, ViewerHitTestInfo hitTestInfo, Action<CursorId> cursorSetter, out bool succeeded)
        {
            ICaseEventEntity inactiveEvent = null;
            var localSucceeded = true;

            var synchronizer = _synchronizer;
            if (synchronizer == null)
            {
                succeeded = true;
                return;
            }

            HandleExceptions(() => ProcessUserActionInternal(synchronizer, action, hitTestInfo, cursorSetter, out inactiveEvent, out localSucceeded));

            succeeded = localSucceeded;

            // Afterwards the inactive-event popup is shown for a non-device inactive event found
            // while hovering, unless a blocking popup is up. Every other outcome closes it,
            // including any click, because only CursorMoved records an inactive event.
            if (inactiveEvent != null && !inactiveEvent.Template.IsDeviceEvent && !RootContext.HasBlockingPopup)
            {
                InactiveEventPopupViewModel.Activate(inactiveEvent);
            }
            else
            {
                InactiveEventPopupViewModel.IsActive = false;
            }
        }

        private void ProcessUserActionInternal(ContinuousViewerCaseDataSynchronizer synchronizer, ViewerUserAction action, ViewerHitTestInfo hitTestInfo, Action<CursorId> cursorSetter, out ICaseEventEntity inactiveEvent, out bool succeeded)
        {
            inactiveEvent = null;
            succeeded = true;
            var hoverCursor = CursorId.CursorId_Default;

            // In erase mode, presses and releases drive the eraser before the normal handling. A
            // press that is not on an event starts erasing, anchored at the device time only when
            // on the waveform. A release stops it, at the device time only when on the waveform.
            if (AnnotationMode == WaveformAnnotationMode.EraseCEvents)
            {
                switch (action)
                {
                    case ViewerUserAction.ButtonDown:
                        if (!hitTestInfo.EventId.HasValue)
                        {
                            switch (hitTestInfo.PointerState)
                            {
                                case PointerState.PS_OffWaveform:
                                    _cEventEraser.StartErasing();
                                    break;
                                case PointerState.PS_Normal:
                                    _cEventEraser.StartErasing(hitTestInfo.DeviceTime);
                                    break;
                            }
                        }
                        break;

                    case ViewerUserAction.ButtonUp:
                        if (hitTestInfo.PointerState == PointerState.PS_Normal)
                        {
                            _cEventEraser.StopErasing(hitTestInfo.DeviceTime);
                        }
                        else
                        {
                            _cEventEraser.StopErasing();
                        }
                        break;
                }
            }

            // The pointer state selects the cursor. Regions and channel separators get the default
            // cursor, and normal waveform positions go to the existing-event or new-event handler.
            // Any other state keeps the default.
            switch (hitTestInfo.PointerState)
            {
                case PointerState.PS_OnRegion:
                case PointerState.PS_OnChannelSeparator:
                    hoverCursor = CursorId.CursorId_Default;
                    break;

                case PointerState.PS_Normal:
                    hoverCursor = hitTestInfo.EventId != null
                        ? ProcessUserActionOnExistingEvent(synchronizer, action, hitTestInfo, out inactiveEvent)
                        : ProcessUserActionOnNewEvent(action, hitTestInfo, out succeeded);
                    break;
            }

            // The chosen cursor is applied only on CursorMoved; clicks and button actions leave
            // the current cursor alone.
            if (action == ViewerUserAction.CursorMoved)
            {
                cursorSetter(hoverCursor);
            }
        }

        /// <summary>
        /// Case events come first. With Ctrl held they are deleted on click when CanDeleteEventById
        /// allows it, showing the erase cursor, and otherwise show the default cursor. Without
        /// Ctrl, a click opens the editor and hovering records an inactive event for the popup.
        /// </summary>
        private CursorId ProcessUserActionOnExistingEvent(ContinuousViewerCaseDataSynchronizer synchronizer, ViewerUserAction action, ViewerHitTestInfo hitTestInfo, out ICaseEventEntity inactiveEvent)
        {
            inactiveEvent = null;

            if (!hitTestInfo.EventId.HasValue)
            {
                // This path is chosen only when EventId is set, so a missing id is a caller error.
                throw new ArgumentException();
            }

            if (synchronizer.IsCaseEvent(hitTestInfo.EventId.Value))
            {
                if (hitTestInfo.IsCtrlPressed)
                {
                    // The int converts implicitly to the int? taken by the delete methods, so a
                    // Ctrl-click goes through the same confirmation box as the command.
                    if (CanDeleteEventById(hitTestInfo.EventId.Value))
                    {
                        if (action == ViewerUserAction.WaveformClicked)
                        {
                            DeleteEventById(hitTestInfo.EventId.Value);
                        }
                        return CursorId.CursorId_CEventErase;
                    }
                    return CursorId.CursorId_Default;
                }

                if (action == ViewerUserAction.WaveformClicked)
                {
                    TryOpenCaseEventForEdit(synchronizer, hitTestInfo.EventId.Value);
                }
                else if (action == ViewerUserAction.CursorMoved)
                {
                    var eventEntity = synchronizer.GetEventByGeneratedId(hitTestInfo.EventId.Value);
                    if (!_reportEventSet.IsActive(eventEntity))
                    {
                        inactiveEvent = eventEntity;
                    }
                }
                return CursorId.CursorId_AnnotationEdit;
            }
            // C events react only in EditCEvents or EraseCEvents mode and V events only in
            // EditVEvents mode. On click each is deleted by its device time or sample number. Any
            // other id gets the default cursor.
            if (synchronizer.IsCEvent(hitTestInfo.EventId.Value) &&
                (AnnotationMode == WaveformAnnotationMode.EditCEvents || AnnotationMode == WaveformAnnotationMode.EraseCEvents))
            {
                if (action == ViewerUserAction.WaveformClicked)
                {
                    DateTime deviceTime;
                    synchronizer.TryGetDeviceTimeByCEventId(hitTestInfo.EventId.Value, out deviceTime);
                    _waveformAnnotationHelper.DeleteCEvent(deviceTime);
                }
                return CursorId.CursorId_CEventDelete;
            }
            if (synchronizer.IsVEvent(hitTestInfo.EventId.Value) && AnnotationMode == WaveformAnnotationMode.EditVEvents)
            {
                if (action == ViewerUserAction.WaveformClicked)
                {
                    int sampleNumber;
                    synchronizer.TryGetSampleNumberByVEventId(hitTestInfo.EventId.Value, out sampleNumber);
                    _waveformAnnotationHelper.DeleteVEvent(sampleNumber);
                }
                return CursorId.CursorId_VEventDelete;
            }

            return CursorId.CursorId_Default;
        }

        /// <summary>
        /// Read-only views never create anything. Each mode returns its own cursor on hover and
        /// acts on click only when the hit test has a device time. succeeded turns false only for a
        /// click that could not place a C event or a CPR boundary.
        /// </summary>
        private CursorId ProcessUserActionOnNewEvent(ViewerUserAction action, ViewerHitTestInfo hitTestInfo, out bool succeeded)
        {
            succeeded = true;
            if (IsReadOnlyMode)
            {
                return CursorId.CursorId_Default;
            }

            switch (AnnotationMode)
            {
                case WaveformAnnotationMode.None:
                    return CursorId.CursorId_Default;

                case WaveformAnnotationMode.QuickAnnotation:
                    if (action == ViewerUserAction.WaveformClicked && hitTestInfo.DeviceTime.HasValue)
                    {
                        TryAddQuickAnnotation(hitTestInfo.DeviceTime.Value);
                    }
                    return CursorId.CursorId_AnnotationAdd;

                case WaveformAnnotationMode.EditCEvents:
                    if (hitTestInfo.DeviceTime.HasValue)
                    {
                        // This mode is entered only through SetCPRAnnotationEditMode, which
                        // requires AreCPREventsAvailable, so CPRData exists here. The device time
                        // is converted to a sample number, which must lie in 0 to SampleCount
                        // minus 1 and have a valid data state. With 1000 samples, numbers −1 and
                        // 1000 are rejected.
                        var cprData = ReportEntity.CPRData.CVDACResult;
                        var sampleNumber = cprData.DeviceTimeToSampleNumber(hitTestInfo.DeviceTime.Value, false);
                        if (sampleNumber >= 0 && sampleNumber < cprData.CPRSamplePoints.SampleCount && cprData.CPRSamplePoints[sampleNumber].IsValidDataState())
                        {
                            if (action == ViewerUserAction.WaveformClicked)
                            {
                                _waveformAnnotationHelper.CreateCEvent(hitTestInfo.DeviceTime.Value);
                            }
                            return CursorId.CursorId_CEventAdd;
                        }
                    }
                    // A click at an invalid place reports failure; mere hovering there still
                    // counts as success.
                    succeeded = action != ViewerUserAction.WaveformClicked;
                    return CursorId.CursorId_Default;

                case WaveformAnnotationMode.EraseCEvents:
                    if (action == ViewerUserAction.CursorMoved && hitTestInfo.DeviceTime.HasValue)
                    {
                        // Pointer moves are forwarded to the eraser, whose drag was started on
                        // button down.
                        _cEventEraser.MovePosition(hitTestInfo.DeviceTime.Value);
                    }
                    return CursorId.CursorId_CEventErase;

                case WaveformAnnotationMode.EditVEvents:
                    if (action == ViewerUserAction.WaveformClicked && hitTestInfo.DeviceTime.HasValue)
                    {
                        // V events are created at the sample number converted with the flag set to
                        // true.
                        _waveformAnnotationHelper.CreateVEvent(ReportEntity.CPRData.CVDACResult.DeviceTimeToSampleNumber(hitTestInfo.DeviceTime.Value, true));
                    }
                    return CursorId.CursorId_VEventAdd;

                case WaveformAnnotationMode.EditCPRBoundaries:
                    if (action == ViewerUserAction.WaveformClicked && hitTestInfo.DeviceTime.HasValue)
                    {
                        succeeded = TryAddCPRPeriodBreak(hitTestInfo.DeviceTime.Value);
                    }
                    return CursorId.CursorId_CPRPeriodBreak;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void TryOpenCaseEventForEdit(ContinuousViewerCaseDataSynchronizer synchronizer, int eventId)
        {
            // Ignored while a task runs or a blocking popup is shown; otherwise opens the editor
            // for the case event.
            if (AsyncTaskManager.HasRunningTasks || RootContext.HasBlockingPopup)
            {
                return;
            }

            StartEventEditing(synchronizer.GetEventByGeneratedId(eventId), null);
        }

        private void TryAddQuickAnnotation(DateTime deviceTime)
        {
            // Ignored while a task runs or a blocking popup is shown.
            if (AsyncTaskManager.HasRunningTasks || RootContext.HasBlockingPopup)
            {
                return;
            }

            var quickOption = SelectedQuickAnnotationOption;

            // A quick option that can create an event creates it at the clicked time, and the
            // selection returns to the placeholder, so each pick places one annotation. With the
            // placeholder selected, the full event editor opens for a new event at that time.
            if (quickOption != null && quickOption.CanCreateEvent)
            {
                quickOption.CreateEvent(deviceTime);
                SelectedQuickAnnotationOption = GetDefaultQuickAnnotationOption();
            }
            else
            {
                StartEventEditing(null, deviceTime);
            }
        }
        #endregion

        #region CPR annotation editing mode support

        private WaveformAnnotationMode _annotationMode;
        public WaveformAnnotationMode AnnotationMode
        {
            get { return _annotationMode; }
            private set
            {
                // On a real change, any erase drag stops, and the quick annotation choice goes
                // back to the placeholder unless the new mode is QuickAnnotation. Resetting the
                // quick option cannot switch the mode back, because the placeholder cannot create
                // events.
                if (ChangeValueProperty(ReflectionHelper.GetPropertyName(this, x => x.AnnotationMode), ref _annotationMode, value))
                {
                    _cEventEraser.StopErasing();

                    if (_annotationMode != WaveformAnnotationMode.QuickAnnotation)
                    {
                        SelectedQuickAnnotationOption = GetDefaultQuickAnnotationOption();
                    }

                    // The impedance display follows the mode: C view for C editing or erasing, V
                    // view for V editing, and off for every other mode.
                    switch (_annotationMode)
                    {
                        case WaveformAnnotationMode.EditCEvents:
                        case WaveformAnnotationMode.EraseCEvents:
                            ImpedanceViewMode = ImpedanceView.ImpedanceViewC;
                            break;
                        case WaveformAnnotationMode.EditVEvents:
                            ImpedanceViewMode = ImpedanceView.ImpedanceViewV;
                            break;
                        default:
                            ImpedanceViewMode = ImpedanceView.ImpedanceViewOFF;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The four toggle properties all route through SetCPRAnnotationEditMode with their own
        /// mode, inside HandleExceptions.
        /// </summary>
        [DependsOnProperty("AnnotationMode")]
        public bool IsCPREventCEditModeSelected
        {
            get { return AnnotationMode == WaveformAnnotationMode.EditCEvents; }
            set { HandleExceptions(() => SetCPRAnnotationEditMode(WaveformAnnotationMode.EditCEvents, value)); }
        }

        [DependsOnProperty("AnnotationMode")]
        public bool IsCPREventCEraseModeSelected
        {
            get { return AnnotationMode == WaveformAnnotationMode.EraseCEvents; }
            set { HandleExceptions(() => SetCPRAnnotationEditMode(WaveformAnnotationMode.EraseCEvents, value)); }
        }

        [DependsOnProperty("AnnotationMode")]
        public bool IsCPREventVEditModeSelected
        {
            get { return AnnotationMode == WaveformAnnotationMode.EditVEvents; }
            set { HandleExceptions(() => SetCPRAnnotationEditMode(WaveformAnnotationMode.EditVEvents, value)); }
        }

        private WaveformAnnotationMode GetDefaultAnnotationMode()
        {
            // Read-only views get None; writable ones start in QuickAnnotation.
            return IsReadOnlyMode ? WaveformAnnotationMode.None : WaveformAnnotationMode.QuickAnnotation;
        }

        [DependsOnProperty("AnnotationMode")]
        public bool IsCPRBoundaryEditModeSelected
        {
            get { return AnnotationMode == WaveformAnnotationMode.EditCPRBoundaries; }
            set { HandleExceptions(() => SetCPRAnnotationEditMode(WaveformAnnotationMode.EditCPRBoundaries, value)); }
        }

        private void SetCPRAnnotationEditMode(WaveformAnnotationMode annotationMode, bool enableSpecifiedMode)
        {
            // In read-only mode or with the CPR feature off, every request becomes a request to
            // turn the mode off. Only the four CPR modes are accepted, and turning one on requires
            // AreCPREventsAvailable.
            if (IsReadOnlyMode || !_isCprFeatureEnabled)
            {
                enableSpecifiedMode = false;
            }

            switch (annotationMode)
            {
                case WaveformAnnotationMode.EditCEvents:
                case WaveformAnnotationMode.EraseCEvents:
                case WaveformAnnotationMode.EditVEvents:
                case WaveformAnnotationMode.EditCPRBoundaries:
                    if (enableSpecifiedMode && !AreCPREventsAvailable)
                    {
                        throw new InvalidOperationException();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("annotationMode");
            }

            // Turning a mode on shows the impedance channel and CPR events before setting the
            // mode, because the AreCPREventsShown setter resets AnnotationMode to its default when
            // it changes. Turning a mode off reverts only when that mode is current: clearing the
            // V edit toggle while C erasing is active leaves C erasing on.
            if (enableSpecifiedMode)
            {
                var impedanceChannelViewModel = _channelControlViewModels
                    .Single(x => x.Channel == RegionId.Impedance);
                impedanceChannelViewModel.IsShown = impedanceChannelViewModel.CanBeShown;

                AreCPREventsShown = true;
                AnnotationMode = annotationMode;
            }
            else if (AnnotationMode == annotationMode)
            {
                AnnotationMode = GetDefaultAnnotationMode();
            }
        }

        private QuickAnnotationOption[] _quickAnnotationOptions;
        public IEnumerable<QuickAnnotationOption> QuickAnnotationOptions
        {
            get { return _quickAnnotationOptions; }
        }

        private QuickAnnotationOption _selectedQuickAnnotationOption;

        public QuickAnnotationOption SelectedQuickAnnotationOption
        {
            get { return _selectedQuickAnnotationOption; }
            set
            {
                // Choosing an option that can create an event switches to QuickAnnotation mode,
                // which leaves any CPR edit mode.
                if (ChangeRefProperty(ReflectionHelper.GetPropertyName(this, x => x.SelectedQuickAnnotationOption), ref _selectedQuickAnnotationOption, value))
                {
                    if (_selectedQuickAnnotationOption.CanCreateEvent)
                    {
                        AnnotationMode = WaveformAnnotationMode.QuickAnnotation;
                    }
                }
            }
        }

        private QuickAnnotationOption GetDefaultQuickAnnotationOption()
        {
            // Picks the first option whose CanCreateEvent is false; LoadQuickAnnotationOptions
            // puts the placeholder with a null creator first.
            return QuickAnnotationOptions.First(option => !option.CanCreateEvent);
        }

        private readonly CPRBoundaryEventTypeSelectionViewModel _cprBoundaryEventTypeOptionsViewModel;
        public OptionSelectionViewModel CPRBoundaryEventTypeOptionsViewModel
        {
            get { return _cprBoundaryEventTypeOptionsViewModel; }
        }

        private readonly InactiveEventPopupViewModel _inactiveEventPopupViewModel;
        public InactiveEventPopupViewModel InactiveEventPopupViewModel
        {
            get { return _inactiveEventPopupViewModel; }
        }

        private bool TryAddCPRPeriodBreak(DateTime deviceTime)
        {
            // Where the impedance signal is valid, the helper adds the break and its result is
            // returned. Otherwise the boundary type popup opens at that time, and the click counts
            // as handled.
            if (_waveformAnnotationHelper.ImpedanceWaveform.IsSignalValid(deviceTime))
            {
                return _waveformAnnotationHelper.TryAddCPRPeriodBreak(deviceTime);
            }

            _cprBoundaryEventTypeOptionsViewModel.Activate(deviceTime);
            return true;
        }
        #endregion
    }
}
