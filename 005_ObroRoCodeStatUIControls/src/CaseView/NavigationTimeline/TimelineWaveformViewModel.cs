/*
 * Supplies the waveform drawn on the navigation timeline for a report and the secondary reports
 * linked to it. At construction it opens a device episode reference for each report, lists every
 * available region as a labelled selection option, and synchronously loads the option with the
 * highest display priority. Later selections arrive through SelectWaveformCommand and load on an
 * async task. Each loaded RegionWaveform is cached in a dictionary keyed by WaveformId and guarded
 * by a lock. WaveformTimeInterval follows the provider's timeline bounds. WaveformTimeShift is
 * recomputed from the records' day adjustments whenever the selection or the case's device patient
 * records change. Dispose unsubscribes both events and disposes every episode reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView;
using ObroRo.CodeStatDataModel.BusinessLogic;
using static ObroRo.CodeStatDataModel.BusinessLogic.EntityComparer;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.Timeline;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using TimeInterval = ObroRo.CodeStatDataModel.TimeInterval;
using ObroRo.CodeStatDataModel.Events;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NavigationTimeline
{
    public class TimelineWaveformViewModel : ChildAsyncViewModel
    {
        #region Fields

        private readonly ITimelineProvider _timelineProvider;
        private readonly IReportEntity _reportEntity;
        /// <summary>
        /// Holds one entry per report: the opened report first, then the secondary reports in
        /// ReportComparer order. Every value is disposed in Dispose.
        /// </summary>
        private readonly Dictionary<IReportEntity, IDeviceEpisodeReference> _deviceEpisodes;

        /// <summary>
        /// Loaded waveforms. Need to be locked before accessing due to possible async access from wpf and main threads
        /// </summary>
        private readonly Dictionary<WaveformId, RegionWaveform> _waveforms;
        /// <summary>
        /// Lock object taken for each read and write of _waveforms, in SelectWaveform and in
        /// LoadWaveform.
        /// </summary>
        private readonly object _waveformsLocker;

        /// <summary>
        /// Pairs the selected id with its loaded waveform, so UpdateTimeShift can reach the report
        /// the displayed waveform came from. It stays null when no region is available.
        /// </summary>
        private Tuple<WaveformId, RegionWaveform> _selectedWaveform;

        private TimeInterval _waveformTimeInterval;
        /// <summary>
        /// Offset between the selected waveform's record and the opened report's record; it is zero
        /// when both are the same report.
        /// </summary>
        private TimeSpan _waveformTimeShift;

        private readonly Signal _refreshWaveformSignal;
        private readonly DelegateCommand<WaveformId> _selectWaveformCommand;
        private readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformId>> _waveformSelectionOptions;

        #endregion

        #region Constructors

        public TimelineWaveformViewModel(IRootContext rootContext, ITimelineProvider timelineProvider, IReportEntity reportEntity) : base(rootContext)
        {
            _waveformsLocker = new object();
            DebugHelper.TrackInstanceCreated(this);
            try
            {
                if (timelineProvider == null) throw new ArgumentNullException("timelineProvider");
                if (reportEntity == null) throw new ArgumentNullException("reportEntity");

                _timelineProvider = timelineProvider;
                _reportEntity = reportEntity;

                // Starts from the current bounds; afterwards it changes only through
                // TimelineBoundsChanged.
                _waveformTimeInterval = _timelineProvider.TimelineBounds;
                _refreshWaveformSignal = new Signal();

                // get report and linked ones
                _deviceEpisodes = reportEntity
                    .ToSingleElementEnumerable()
                    .Concat(reportEntity.SelectSecondaryReports().OrderBy(r => r, ReportComparer))
                    .ToDictionary(r => r, r => r.CreateDeviceEpisodeReference());

                // Built after _deviceEpisodes because the options are read from its episode
                // references.
                _waveformSelectionOptions = new ReadOnlyCollection<SelectableEnumLocalizer<WaveformId>>(ListWaveformSelectionOptions(_deviceEpisodes).ToArray());

                _waveforms = new Dictionary<WaveformId, RegionWaveform>();
                // Selection here passes loadAsynchronously false, so the constructor blocks until
                // the first waveform has been loaded.
                SelectBestMatchingWaveform();

                _selectWaveformCommand = new DelegateCommand<WaveformId>(SelectWaveformWithCheckAsync, CanSelectWaveform);

                _timelineProvider.TimelineBoundsChanged += TimelineProvider_OnTimelineBoundsChanged;
                // Changes to the case's records can alter ActualTimeAdjustmentInDays, which
                // UpdateTimeShift reads.
                _reportEntity.ParentDevicePatientRecord.ParentCase.DevicePatientRecords.Changed += DevicePatientRecords_OnChanged;
            }
            catch
            {
                // On failure, Dispose is passed to DebugHelper.LogExceptions before the exception
                // is rethrown, so partial subscriptions and episode references can be released.
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        /// <summary> Create the list of all available waveforms from given reports with labels </summary>
        /// <param name="deviceEpisodes">dictionary of reports and their device epiode references from which the waveforms should be extracted</param>
        private static IEnumerable<SelectableEnumLocalizer<WaveformId>> ListWaveformSelectionOptions(Dictionary<IReportEntity, IDeviceEpisodeReference> deviceEpisodes)
        {
            // Flattens every report's available regions into ids. If two reports both offer region
            // A, the result holds two ids with the same RegionId.
            var allOptions = deviceEpisodes.SelectMany(x => WaveformHelper.GetAvailableRegions(x.Value.Value)
                                                             .Select(r => new WaveformId(x.Key, r))).ToArray();

            // A region can be available from multiple reports in the case.
            // In such case each such report should be named in the selection box explicitly.
            var duplicatingRegions = allOptions.GroupBy(wf => wf.RegionId)
                                               .Where(g => g.Count() > 1)
                                               .Select(g => g.Key).ToArray();

            // Example: region A comes from the reports of records 1 and 2, and region B only from
            // record 1. A's two entries use the format string with each DPRId, while B keeps its
            // plain localized name. Sorting is by region first, then by label.
            return allOptions.Select(w => new
                                 {
                                     w,
                                     label = duplicatingRegions.Contains(w.RegionId)
                                                 ? string.Format(Resources.LocalizableCaseViewStrings.NavigationTimelineRegionLabelFormatString,
                                                                 w.RegionId.ToLocalizedString(),
                                                                 w.Report.ParentDevicePatientRecord.DPRId)
                                                 : w.RegionId.ToLocalizedString()
                                 })
                             .OrderBy(a => a.w.RegionId)
                             .ThenBy(a => a.label)
                             .Select(a => new SelectableEnumLocalizer<WaveformId>(a.w, a.label));
        }

        /// <summary>Selects some waveform, depending on what is available</summary>
        private void SelectBestMatchingWaveform()
        {
            // Take(1) plus the length check covers the empty case: with no regions, nothing is
            // selected and SelectedWaveform stays null. OrderByDescending is stable, so ties keep
            // the option order.
            var waveforms = _waveformSelectionOptions.Select(x => x.Value).OrderByDescending(id => id.RegionId.GetDisplayPriority()).Take(1).ToArray();
            if (waveforms.Length>0)
                SelectWaveform(waveforms[0], false);
        }

        #endregion Constructors

        #region Core methods

        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            try
            {
                if (disposing)
                {
                    // The null checks cover a Dispose called from the constructor's catch before
                    // these fields were assigned.
                    if (_timelineProvider != null)
                        _timelineProvider.TimelineBoundsChanged -= TimelineProvider_OnTimelineBoundsChanged;
                    
                    if (_reportEntity != null)
                        _reportEntity.ParentDevicePatientRecord.ParentCase.DevicePatientRecords.Changed -= DevicePatientRecords_OnChanged;

                    // Releases each report's episode reference, including the primary report's.
                    if (_deviceEpisodes != null)
                        foreach (var deviceEpisode in _deviceEpisodes)
                            deviceEpisode.Value.Dispose();

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion Core methods

        #region Event handlers

        private void TimelineProvider_OnTimelineBoundsChanged(object sender, EventArgs e)
        {
            // Only the interval is updated; the selected waveform is kept.
            WaveformTimeInterval = _timelineProvider.TimelineBounds;
        }

        private void DevicePatientRecords_OnChanged(object sender, ChangedEventArgs e)
        {
            UpdateTimeShift();
        }

        #endregion Event handlers

        #region Commands

        /// <summary> Checks if we can select the given waveform </summary>
        /// <param name="waveformId">the waveform to select</param>
        private bool CanSelectWaveform(WaveformId waveformId)
        {
            // The id is not consulted. Selection is refused while any async task runs or a
            // blocking popup is open, which also keeps two loads from overlapping.
            return !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup;
        }

        /// <summary> Checks if we can select the given waveform and selects it with async task. </summary>
        /// <param name="waveformId">the waveform to select</param>
        private void SelectWaveformWithCheckAsync(WaveformId waveformId)
        {
            // A disallowed state or an id outside the options throws instead of being ignored.
            if (!CanSelectWaveform(waveformId) || !_waveformSelectionOptions.Any(r => r.Value == waveformId))
                throw new ArgumentOutOfRangeException();

            SelectWaveform(waveformId, true);
        }

        /// <summary>Selects the waveform</summary>
        /// <param name="waveformId">the waveform to select</param>
        /// <param name="loadAsynchronously">whether a waveform that has not been loaded yet is loaded asynchronously</param>
        private void SelectWaveform(WaveformId waveformId, bool loadAsynchronously)
        {
            // select new option
            foreach (var waveformSelectionOption in _waveformSelectionOptions)
                waveformSelectionOption.IsSelected = waveformSelectionOption.Value == waveformId;

            // load waveform if it has not been loaded yet
            RegionWaveform waveform;
            // The lock covers only the cache lookup; LoadWaveform takes it again on its own.
            lock (_waveformsLocker)
                _waveforms.TryGetValue(waveformId, out waveform);
            // The option flags are already updated at this point. On the async path, the new
            // option therefore shows as selected while the previous waveform stays displayed until
            // loading ends.
            if (waveform != null)
                SetSelectedWaveform(waveformId, waveform);
            else 
                LoadAndSelectWaveform(waveformId, loadAsynchronously);
        }

        /// <summary>Loads then selects the givne waveform</summary>
        private void LoadAndSelectWaveform(WaveformId waveformId, bool loadAsynchronously)
        {
            // On the async path LoadWaveform runs as the task, and its result is handed to
            // SetSelectedWaveform. The synchronous path is used only from the constructor.
            if (loadAsynchronously)
                AsyncTaskManager.RunAsyncTask(() => LoadWaveform(waveformId),
                                         w => SetSelectedWaveform(waveformId, w));
            else
                SetSelectedWaveform(waveformId, LoadWaveform(waveformId));
        }

        /// <summary>Sets the given waveform as selected/displayed in module</summary>
        private void SetSelectedWaveform(WaveformId waveformId, RegionWaveform waveform)
        {
            var selectedWaveform = new Tuple<WaveformId, RegionWaveform>(waveformId, waveform);
            // UpdateTimeShift runs only when ChangeRefProperty reports that SelectedWaveform
            // changed.
            if (ChangeRefProperty("SelectedWaveform", ref _selectedWaveform, selectedWaveform))
                UpdateTimeShift();
        }

        /// <summary>Loads requested waveform</summary>
        private RegionWaveform LoadWaveform(WaveformId waveformId)
        {
            // Creates the waveform from the id's report episode and stores it under the lock.
            // Loading the same id again replaces the cached entry, and the assignment's value is
            // returned.
            lock (_waveformsLocker)
                return _waveforms[waveformId] = new RegionWaveform(_deviceEpisodes[waveformId.Report].Value, waveformId.RegionId);
        }

        /// <summary> Updates TimeShift variable using the Report for which the waveform was loaded and the Report for which the case is opened.
        /// There is no way to simply use TimeElapsedSinceStart property as multiple sections of waveform could be loaded also for other reports (secondary, etc.).
        /// </summary>
        private void UpdateTimeShift()
        {
            // No selection, or a waveform from the opened report itself, means no shift.
            if (_selectedWaveform == null || _selectedWaveform.Item1.Report == _reportEntity)
            {
                WaveformTimeShift = TimeSpan.Zero;
                return;
            }

            // Example: the selected record's adjustment is 1.5 days and the opened record's is
            // 0.5, giving a shift of 1 day. The result is negative when the selected record's
            // adjustment is smaller.
            WaveformTimeShift =
                TimeSpan.FromDays(_selectedWaveform.Item1.Report.ParentDevicePatientRecord.ActualTimeAdjustmentInDays
                                  - _reportEntity.ParentDevicePatientRecord.ActualTimeAdjustmentInDays);
        }

        #endregion Commands

        #region Interface

        /// <summary>Notery of changed colors</summary>
        public void RefreshColorScheme()
        {
            // Only sets the signal; redrawing is left to whoever observes RefreshWaveformSignal.
            _refreshWaveformSignal.Set();
        }

        #endregion Interface
        
        #region Public properties

        public ReadOnlyCollection<SelectableEnumLocalizer<WaveformId>> WaveformSelectionOptions { get { return _waveformSelectionOptions; } }
        public ICommand SelectWaveformCommand { get { return _selectWaveformCommand; } }

        /// <summary>
        /// Exposes only the waveform half of the pair; it is null before any selection.
        /// </summary>
        public RegionWaveform SelectedWaveform { get { return _selectedWaveform == null ? null : _selectedWaveform.Item2; } }

        public TimeInterval WaveformTimeInterval
        {
            get { return _waveformTimeInterval; }
            // The setter is private; the value follows the provider through
            // TimelineProvider_OnTimelineBoundsChanged.
            private set { ChangeValueProperty("WaveformTimeInterval", ref _waveformTimeInterval, value); }
        }

        public TimeSpan WaveformTimeShift
        {
            get { return _waveformTimeShift; }
            private set { ChangeValueProperty("WaveformTimeShift", ref _waveformTimeShift, value); }
        }

        public Signal RefreshWaveformSignal
        {
            get { return _refreshWaveformSignal; }
        }

        #endregion Public properties
    }
}
