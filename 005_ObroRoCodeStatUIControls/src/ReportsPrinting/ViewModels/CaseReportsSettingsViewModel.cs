/*
 * Backs the case-report print dialog: each boolean property is a report checkbox whose value is
 * stored in a PrintCaseReportSettingsHolder rather than in the view model. Construction reads the
 * CPR add-in feature flag, builds one region entry per RegionId and binds the attributed
 * properties to the UI settings bag. When a case is given, it records which printable reports the
 * case holds and clears selections the case cannot supply. Setters keep related options
 * consistent: complete and summary continuous reports exclude each other, CPR options collapse to
 * false when the feature is off, and TrueCPR summary and continuous are two views of one flag.
 * CanPrintPreview and CanPrint require at least one effective selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common.FeatureKey.Abstract;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.Controls.ChannelSelection;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    public class CaseReportsSettingsViewModel : ReportSettingsViewModelBase
    {
        #region Fields

        /// <summary>
        /// Holds every selection this view model exposes; most properties below have no backing
        /// field of their own and read and write through this object.
        /// </summary>
        private readonly PrintCaseReportSettingsHolder _printCaseReportSettingsHolder = new PrintCaseReportSettingsHolder();
        private readonly ObservableCollection<ChannelSelectionViewModel> _availableRegions = new ObservableCollection<ChannelSelectionViewModel>();
        /// <summary>
        /// Printable report types found in the case's records; being a set, a type found in several
        /// records is stored once.
        /// </summary>
        private readonly HashSet<ReportType> _existingReportsInCaseEntity = new HashSet<ReportType>();
        /// <summary>
        /// Once initialized, holds one key for each PrintedReportType except Unspecified, so the
        /// indexer lookups below assume initialization has run.
        /// </summary>
        private readonly Dictionary<PrintedReportType, bool> _availableReportsForPrinting = new Dictionary<PrintedReportType, bool>();

        private bool _isContinuousWithCVEventsEnabled;
        private readonly ICaseEntity _caseEntity;
        private readonly TrueCPRChannelSelectionViewModel _trueCprChannelSelectionViewModel;
        /// <summary>
        /// Fixed at construction; every CPR-related getter and setter ANDs with it, so when it is
        /// false those options read false regardless of what the holder stores.
        /// </summary>
        private readonly bool _isCprEnabled;

        #endregion Fields

        #region Constructors

        public CaseReportsSettingsViewModel(UIPropertyBag uiSettings, IRootContext rootContext, ICaseEntity caseEntity, Action<ReportSettingsViewModelBase> print, Action<ReportSettingsViewModelBase, Action> preview)
            : base(uiSettings, rootContext, print, preview)
        {
            // The feature key set comes from the application-wide configuration service, looked up
            // here rather than passed in.
            var featureKeyInfo = ApplicationWideServices
                .Lookup<IConfigurationService>()  
                .Configuration.
                FeatureSpecificSettings.FeatureInfo.
                FeatureKeyInfo;

            _isCprEnabled = featureKeyInfo.IsEnabled(TraitTypeEnum.EnableCPRAddInFeature);

            DisplayName = LocalizableReportsPrintingStrings.CaseReportDialogCaption;

            // Regions must exist before SetRegionsAvailability and the selected-regions query
            // below can use them.
            InitializeContinuousReportRegions();
            SetRegionsAvailability();

            // The LINQ query is deferred, so the holder re-reads each region's current IsSelected
            // whenever it enumerates this, not just the selection at construction time.
            _printCaseReportSettingsHolder.SelectedContinuousRegions = Regions.Where(ch => ch.IsSelected).Select(it => it.RegionId);

            _trueCprChannelSelectionViewModel = new TrueCPRChannelSelectionViewModel(true);
            // The holder gets the channel view model's SelectedChannels collection, so channel
            // choices made in that view model are what the holder sees.
            _printCaseReportSettingsHolder.SelectedTrueCPRChannels = _trueCprChannelSelectionViewModel.SelectedChannels;

            // Binding happens before the case checks, so any values restored here are subject to
            // the availability-driven deselection that follows.
            UISettings.Bind(this, true);
            UISettings.Bind(_trueCprChannelSelectionViewModel, true);
            
            // With no case, the availability dictionary is not filled here; the case-less
            // constructor fills it itself.
            if (caseEntity != null)
            {
                CheckExistenceOfReportsInCaseEntity(caseEntity);
                // Stored only after the availability checks have run on it.
                _caseEntity = caseEntity;
            }
        }

        /// <summary>
        /// Used when no case is at hand: the chained call skips the case checks, then every report
        /// is marked available and CPR availability depends on the feature flag alone.
        /// </summary>
        public CaseReportsSettingsViewModel(UIPropertyBag uiSettings, IRootContext rootContext, Action<ReportSettingsViewModelBase> print, Action<ReportSettingsViewModelBase, Action> preview)
            : this(uiSettings, rootContext, null, print, preview)
        {
            // Safe to call here because the chained constructor did not initialize the dictionary
            // when the case was null; a second initialization would hit duplicate keys in Add.
            InitializeAvailableReportsForPrinting(true);
            CheckExistenceOfCprReportInCaseEntity();
        }

        #endregion Constructors

        #region Properties

        public ICaseEntity CaseEntity { get { return _caseEntity; } }

        public Dictionary<PrintedReportType, bool> AvailableReportsForPrinting { get { return _availableReportsForPrinting; } }

        public PrintCaseReportSettingsHolder PrintCaseReportSettingsHolder { get { return _printCaseReportSettingsHolder; } }

        public ObservableCollection<ChannelSelectionViewModel> Regions { get { return _availableRegions; } }

        /// <summary>
        /// Turning this on or off also re-evaluates the complete/summary interplay and enables or
        /// disables every region entry; the holder is written first so those checks read the new
        /// value.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ContinuousECG
        {
            get { return _printCaseReportSettingsHolder.IsContinuousECGSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsContinuousECGSelected != value)
                {
                    _printCaseReportSettingsHolder.IsContinuousECGSelected = value;
                    CheckContinuousCompleteAvailability();
                    SetRegionsAvailability();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// True only when the case offers a complete continuous report and ContinuousECG is
        /// selected; it is recomputed from ContinuousECG whenever read.
        /// </summary>
        [DependsOnProperty("ContinuousECG")]
        public bool IsContinuousCompleteEnabled { get { return _availableReportsForPrinting[PrintedReportType.ContinuousComplete] && ContinuousECG; } }

        /// <summary>
        /// Selecting this clears ContinuousSummary and ties CV-event availability to ContinuousECG;
        /// clearing it has no side effect.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ContinuousComplete
        {
            get { return _printCaseReportSettingsHolder.IsContinuousCompleteReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsContinuousCompleteReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsContinuousCompleteReportSelected = value;
                    CheckContinuousCompleteAvailability();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The getter ANDs the stored flag with the CPR feature, while the setter stores the raw
        /// value, so with CPR off this reads false even after being set true.
        /// </summary>
        public bool IsContinuousWithCVEventsEnabled
        {
            get { return _isCprEnabled && _isContinuousWithCVEventsEnabled; }
            set { ChangeValueProperty("IsContinuousWithCVEventsEnabled", ref _isContinuousWithCVEventsEnabled, value); }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ContinuousWithCVEvents
        {
            get { return _isCprEnabled && _printCaseReportSettingsHolder.IsContinuousWithCVEventsSelected; }
            set
            {
                // The incoming value is coerced before comparison, so with CPR off a request for
                // true becomes false and changes nothing if the holder already holds false.
                var val = _isCprEnabled && value;

                if (_printCaseReportSettingsHolder.IsContinuousWithCVEventsSelected != val)
                {
                    _printCaseReportSettingsHolder.IsContinuousWithCVEventsSelected = val;
                    NotifyPropertyChanged();
                }
            }
        }

        [DependsOnProperty("ContinuousECG")]
        public bool IsContinuousSummaryEnabled { get { return _availableReportsForPrinting[PrintedReportType.ContinuousSummary] && ContinuousECG; } }

        /// <summary>
        /// Defaults to true in the settings bag; selecting it clears ContinuousComplete and the
        /// CV-events option and disables that option.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "true")]
        public bool ContinuousSummary
        {
            get { return _printCaseReportSettingsHolder.IsContinuousSummaryReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsContinuousSummaryReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsContinuousSummaryReportSelected = value;
                    CheckContinuousSummaryAvailability();
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool All12Leads
        {
            get { return _printCaseReportSettingsHolder.IsTwelveLeadSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsTwelveLeadSelected != value)
                {
                    _printCaseReportSettingsHolder.IsTwelveLeadSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool TrendSummary
        {
            get { return _printCaseReportSettingsHolder.IsTrendSummaryReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsTrendSummaryReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsTrendSummaryReportSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool CPRByMinute
        {
            get { return _isCprEnabled && _printCaseReportSettingsHolder.IsCprReportSelected(CPRReportType.ByMinute); }
            set
            {
                // The raw holder value is compared with the coerced value, so with CPR off a
                // holder still holding true is reset to false on the next set.
                var isCprByMinuteSelected = _printCaseReportSettingsHolder.IsCprReportSelected(CPRReportType.ByMinute);

                var val = _isCprEnabled && value;

                if (isCprByMinuteSelected != val)
                {
                    _printCaseReportSettingsHolder.SetCprReportPrintSettings(CPRReportType.ByMinute, val);
                    
                    // Deselecting also clears patient-info suppression, but only when the
                    // selection actually changes.
                    if (val == false)
                    {
                        CPRByMinuteSuppressInfo = false;
                    }

                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Unlike the report flags, this getter is not gated by the CPR feature flag.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool CPRByMinuteSuppressInfo
        {
            get { return _printCaseReportSettingsHolder.IsSuppressPatientInfo(CPRReportType.ByMinute); }
            set
            {
                if (_printCaseReportSettingsHolder.IsSuppressPatientInfo(CPRReportType.ByMinute) != value)
                {
                    _printCaseReportSettingsHolder.SetSuppressPatientInfo(CPRReportType.ByMinute, value);
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Mirrors CPRByMinute: coerced to false when CPR is off, and clears its own suppression
        /// flag when deselected.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool CPRByPeriod
        {
            get { return _isCprEnabled && _printCaseReportSettingsHolder.IsCprReportSelected(CPRReportType.ByPeriod); }
            set
            {
                var isCprByPeriodSelected = _printCaseReportSettingsHolder.IsCprReportSelected(CPRReportType.ByPeriod);

                var val = _isCprEnabled && value;

                if (isCprByPeriodSelected != val)
                {
                    _printCaseReportSettingsHolder.SetCprReportPrintSettings(CPRReportType.ByPeriod, val);
                    if (val == false)
                    {
                        CPRByPeriodSuppressInfo = false;
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool CPRByPeriodSuppressInfo
        {
            get { return _printCaseReportSettingsHolder.IsSuppressPatientInfo(CPRReportType.ByPeriod); }
            set
            {
                if (_printCaseReportSettingsHolder.IsSuppressPatientInfo(CPRReportType.ByPeriod) != value)
                {
                    _printCaseReportSettingsHolder.SetSuppressPatientInfo(CPRReportType.ByPeriod, value);
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool EventLog
        {
            get { return _printCaseReportSettingsHolder.IsEventLogReportReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsEventLogReportReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsEventLogReportReportSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool TestLog
        {
            get { return _printCaseReportSettingsHolder.IsTestLogReportReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsTestLogReportReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsTestLogReportReportSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool CaseReport
        {
            get { return _printCaseReportSettingsHolder.IsCaseReportReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsCaseReportReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsCaseReportReportSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool CodeSummary
        {
            get { return _printCaseReportSettingsHolder.IsCodeSummaryReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsCodeSummaryReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsCodeSummaryReportSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Changing this alters AreTrueCPRReportsEnabled and, through it, IsTrueCPRSummaryEnabled.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool TrueCPR
        {
            get { return _printCaseReportSettingsHolder.IsTrueCPRReportSelected; }
            set
            {
                if (_printCaseReportSettingsHolder.IsTrueCPRReportSelected != value)
                {
                    _printCaseReportSettingsHolder.IsTrueCPRReportSelected = value;
                    NotifyPropertyChanged();

                    if (TrueCPRSummary == false && TrueCPRContinuous == false)
                    {
                        TrueCPRSummary = true;
                    }
                }
            }
        }

        /// <summary>
        /// Requires both that the case offers TrueCPR and that TrueCPR is selected.
        /// </summary>
        [DependsOnProperty("TrueCPR")]
        public bool AreTrueCPRReportsEnabled { get { return _availableReportsForPrinting[PrintedReportType.TrueCPR] && TrueCPR; } }

        [DependsOnProperty("AreTrueCPRReportsEnabled")]
        public bool IsTrueCPRSummaryEnabled { get { return _isCprEnabled && AreTrueCPRReportsEnabled; } }

        /// <summary>
        /// Has no storage of its own: it reads as the inverse of TrueCPRContinuous, and setting it
        /// writes that property instead.
        /// </summary>
        public bool TrueCPRSummary
        {
            get { return _isCprEnabled && !TrueCPRContinuous; }
            set
            {
                // Example with CPR on and continuous false: setting false gives val false, which
                // equals TrueCPRContinuous, so TrueCPRContinuous becomes true. With CPR off val is
                // false and TrueCPRContinuous already reads true, so nothing changes.
                var val = _isCprEnabled && value;
                if (TrueCPRContinuous == val)
                {
                    TrueCPRContinuous = !val;
                }
            }
        }

        /// <summary>
        /// With CPR off this always reads true and the setter forces true, so TrueCPRSummary then
        /// reads false.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool TrueCPRContinuous
        {
            get { return !_isCprEnabled || _printCaseReportSettingsHolder.PrintTrueCPRReportAsContinuous; }
            set
            {
                var val = !_isCprEnabled || value;

                if (_printCaseReportSettingsHolder.PrintTrueCPRReportAsContinuous != val)
                {
                    _printCaseReportSettingsHolder.PrintTrueCPRReportAsContinuous = val;
                    NotifyPropertyChanged();
                    // TrueCPRSummary is derived from this flag, so it is notified here as well.
                    NotifyPropertyChanged("TrueCPRSummary");
                }
            }
        }

        public TrueCPRChannelSelectionViewModel TrueCPRChannelSelectionViewModel { get { return _trueCprChannelSelectionViewModel; } }

        private DelegateCommand _selectAllReportsCommand;
        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand SelectAllReportsCommand { get { return _selectAllReportsCommand ?? (_selectAllReportsCommand = new DelegateCommand(SelectAllReports)); } }

        /// <summary>
        /// Selects every report the case makes available, going through the properties so their
        /// side effects and coercions apply.
        /// </summary>
        private void SelectAllReports()
        {
            foreach (PrintedReportType reportType in Enum.GetValues(typeof(PrintedReportType)))
            {
                switch (reportType)
                {
                    // These have no branch in SelectReport; the continuous sub-choices keep their
                    // current values and only follow ContinuousECG.
                    case PrintedReportType.Unspecified:
                    case PrintedReportType.ContinuousComplete:
                    case PrintedReportType.ContinuousSummary:
                        continue;
                }

                SelectAvailableReport(reportType);
            }

            // Case report and event log have no availability entry checked here, so they are
            // selected unconditionally.
            CaseReport = true;
            EventLog = true;
        }

        private DelegateCommand _deselectAllReportsCommand;
        public ICommand DeselectAllReportsCommand { get { return _deselectAllReportsCommand ?? (_deselectAllReportsCommand = new DelegateCommand(DeselectAllReports)); } }

        /// <summary>
        /// Continuous complete/summary choices and the TrueCPR format flag are not reset; they stay
        /// as they were for the next time their parent option is turned on.
        /// </summary>
        public void DeselectAllReports()
        {
            ContinuousECG = false;
            All12Leads = false;
            TrendSummary = false;
            CPRByMinute = false;
            // Set explicitly because ByMinute clears suppression only when its own value
            // changes. A suppress flag left on under an unselected report would otherwise remain.
            CPRByMinuteSuppressInfo = false;
            CPRByPeriod = false;
            CPRByPeriodSuppressInfo = false;
            EventLog = false;
            TestLog = false;
            CaseReport = false;
            CodeSummary = false;
            TrueCPR = false;
        } 

        #endregion Properties

        #region Methods

        /// <summary>
        /// Short-circuits, so the base check runs only when a report is selected and preview is
        /// allowed.
        /// </summary>
        protected override bool CanPrint()
        {
            return CanPrintPreview() && base.CanPrint();
        }

        /// <summary>
        /// Continuous sub-reports count only under ContinuousECG. Example: with ContinuousECG off
        /// and only the default ContinuousSummary true, no report counts and this returns false.
        /// </summary>
        protected override bool CanPrintPreview()
        {
            var anyReportIsSelected =
                (ContinuousECG && (ContinuousComplete || ContinuousSummary))
                || (All12Leads || TrendSummary || CPRByMinute || CPRByPeriod || EventLog || TestLog || CaseReport || CodeSummary || TrueCPR);

            return anyReportIsSelected && base.CanPrintPreview();
        }

        /// <summary>
        /// Adds one entry per RegionId except Undefined, each with its own settings sub-bag keyed
        /// by the region's enum name.
        /// </summary>
        private void InitializeContinuousReportRegions()
        {
            foreach (RegionId region in Enum.GetValues(typeof(RegionId)))
            {
                if (region == RegionId.Undefined) continue;
                _availableRegions.Add(new ChannelSelectionViewModel(region, UISettings.CreateSubBag(region.ToString())));
            }
        }

        /// <summary>
        /// Enforces that complete excludes summary; clearing ContinuousSummary here reaches its
        /// setter, which does nothing further because it only reacts to true.
        /// </summary>
        private void CheckContinuousCompleteAvailability()
        {
            if (ContinuousComplete)
            {
                ContinuousSummary = false;
                // When ContinuousECG is turned off while complete is selected, this sets CV-events
                // availability to false.
                IsContinuousWithCVEventsEnabled = ContinuousECG;
            }
        }

        /// <summary>
        /// Mirror of the complete check; setting ContinuousComplete false triggers no further
        /// change since its check only acts when it is true.
        /// </summary>
        private void CheckContinuousSummaryAvailability()
        {
            if (ContinuousSummary)
            {
                ContinuousComplete = false;
                ContinuousWithCVEvents = false;
                IsContinuousWithCVEventsEnabled = false;
            }
        }

        /// <summary>
        /// Order matters: types are collected, every entry is reset to false, direct types are
        /// mapped, then derived availabilities are computed, and only then are selections for
        /// unavailable reports cleared.
        /// </summary>
        private void CheckExistenceOfReportsInCaseEntity(ICaseEntity caseEntity)
        {
            DefineExistingReportsInCaseEntity(caseEntity);
            InitializeAvailableReportsForPrinting();
            
            foreach (var reportType in _existingReportsInCaseEntity)
            {
                switch (reportType)
                {
                    case ReportType.REPORT_TYPE_TWELVE_LEAD:
                        _availableReportsForPrinting[PrintedReportType.TwelveLead] = true;
                        break;
                    case ReportType.REPORT_TYPE_TREND_SUMMARY:
                        _availableReportsForPrinting[PrintedReportType.TrendSummary] = true;
                        break;
                    case ReportType.REPORT_TYPE_TRUE_CPR:
                        _availableReportsForPrinting[PrintedReportType.TrueCPR] = true;
                        break;
                }
            }

            // The continuous availabilities must be set before the ContinuousECG check that reads
            // them.
            CheckExistenceOfContinuousCompleteReportInCaseEntity();
            CheckExistenceOfContinuousSummaryReportInCaseEntity();

            // ContinuousECG is available when the case has either kind of continuous report.
            if (_availableReportsForPrinting[PrintedReportType.ContinuousComplete] || _availableReportsForPrinting[PrintedReportType.ContinuousSummary])
            {
                _availableReportsForPrinting[PrintedReportType.ContinuousECG] = true;
            }

            CheckExistenceOfStaticReportInCaseEntity();
            CheckExistenceOfTestLogReportInCaseEntity(caseEntity);
            // Receives the actual case, so CPR availability also requires the case to report a CPR
            // report.
            CheckExistenceOfCprReportInCaseEntity(caseEntity);

            // SelectReport changes selection properties only, not this dictionary, so enumerating
            // it while deselecting is allowed. Unavailable ContinuousComplete or ContinuousSummary
            // entries have no branch there, so only their parent ContinuousECG gets cleared.
            foreach (var availableReport in _availableReportsForPrinting)
            {
                DeselectUnavailableReport(availableReport.Key);
            }
        }

        /// <summary>
        /// Walks every report of every device patient record of the case, keeping only printable
        /// types.
        /// </summary>
        private void DefineExistingReportsInCaseEntity(ICaseEntity caseEntity)
        {
            foreach (IDevicePatientRecordEntity record in caseEntity.DevicePatientRecords)
            {
                foreach (IReportEntity report in record.Reports)
                {
                    var type = report.Type;
                    if (type.IsPrintable())
                    {
                        _existingReportsInCaseEntity.Add(report.Type);
                    }
                }
            }
        }

        /// <summary>
        /// Uses Add, so it must run once per instance; the default marks every report unavailable
        /// and the case-less path passes true.
        /// </summary>
        private void InitializeAvailableReportsForPrinting(bool areReportsAvailableForPrinting = false)
        {
            foreach (PrintedReportType reportType in Enum.GetValues(typeof(PrintedReportType)))
            {
                if (reportType == PrintedReportType.Unspecified) continue;
                _availableReportsForPrinting.Add(reportType, areReportsAvailableForPrinting);
            }
        }

        private void CheckExistenceOfContinuousCompleteReportInCaseEntity()
        {
            if (_existingReportsInCaseEntity.Any(ReportTypeHelper.IsContinuousCompleteReport))
            {
                _availableReportsForPrinting[PrintedReportType.ContinuousComplete] = true;
            }
        }

        private void CheckExistenceOfContinuousSummaryReportInCaseEntity()
        {
            if (_existingReportsInCaseEntity.Any(ReportTypeHelper.IsContinuousSummaryReport))
            {
                _availableReportsForPrinting[PrintedReportType.ContinuousSummary] = true;
            }
        }

        private void CheckExistenceOfStaticReportInCaseEntity()
        {
            if (_existingReportsInCaseEntity.Any(ReportTypeHelper.IsStaticReport))
            {
                _availableReportsForPrinting[PrintedReportType.CodeSummary] = true;
            }
        }

        private void CheckExistenceOfTestLogReportInCaseEntity(ICaseEntity caseEntity)
        {
            // Assigned outright rather than only set true: available if a collected type is a test
            // log or the helper finds one in the case itself.
            _availableReportsForPrinting[PrintedReportType.TestLog] =
                _existingReportsInCaseEntity.Any(ReportTypeHelper.IsTestLogReport) || ReportTypeHelper.ContainsTestLogReport(caseEntity);
        }

        /// <summary>
        /// With no case, only the feature flag decides. Example: CPR enabled and no case gives true
        /// for both CPR entries; CPR enabled with a case lacking a CPR report gives false.
        /// </summary>
        private void CheckExistenceOfCprReportInCaseEntity(ICaseEntity caseEntity = null)
        {
            var isCprAvailable = _isCprEnabled && (caseEntity == null || caseEntity.HasCPRReport);
            _availableReportsForPrinting[PrintedReportType.CprByMinute] = isCprAvailable;
            _availableReportsForPrinting[PrintedReportType.CprByPeriod] = isCprAvailable;
        }

        /// <summary>
        /// Only enables or disables region entries; their IsSelected values are kept, so the
        /// selected-regions query still sees them.
        /// </summary>
        private void SetRegionsAvailability()
        {
            var isEnabled = ContinuousECG;
            _availableRegions.ForEach(ch => ch.IsEnabled = isEnabled);
        }

        /// <summary>
        /// Report types with no branch in SelectReport are ignored even when available.
        /// </summary>
        private void SelectAvailableReport(PrintedReportType reportType)
        {
            if (this._availableReportsForPrinting[reportType])
            {
                SelectReport(reportType, true);
            }
        }

        private void DeselectUnavailableReport(PrintedReportType reportType)
        {
            if (!this._availableReportsForPrinting[reportType])
            {
                SelectReport(reportType, false);
            }
        }

        /// <summary>
        /// At most one branch matches; types without a branch, such as the continuous sub-reports,
        /// leave everything unchanged.
        /// </summary>
        private void SelectReport(PrintedReportType reportType, bool isReportSelected)
        {
            if (reportType == PrintedReportType.ContinuousECG)
            {
                ContinuousECG = isReportSelected;
            }

            if (reportType == PrintedReportType.TwelveLead)
            {
                All12Leads = isReportSelected;
            }

            if (reportType == PrintedReportType.TrendSummary)
            {
                TrendSummary = isReportSelected;
            }

            if (reportType == PrintedReportType.TestLog)
            {
                TestLog = isReportSelected;
            }

            if (reportType == PrintedReportType.CodeSummary)
            {
                CodeSummary = isReportSelected;
            }

            if (reportType == PrintedReportType.TrueCPR)
            {
                TrueCPR = isReportSelected;
            }

            // Suppression follows the selection, so selecting all also turns on patient-info
            // suppression and deselecting turns it off.
            if (reportType == PrintedReportType.CprByMinute)
            {
                CPRByMinute = isReportSelected;
                CPRByMinuteSuppressInfo = isReportSelected;
            }

            if (reportType == PrintedReportType.CprByPeriod)
            {
                CPRByPeriod = isReportSelected;
                CPRByPeriodSuppressInfo = isReportSelected;
            }
        }

        /// <summary>
        /// Managed disposal of the channel view model happens only when disposing; the base runs in
        /// finally, so its cleanup still happens if that disposal throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed) return;
            try
            {
                if (disposing)
                {
                    _trueCprChannelSelectionViewModel.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        } 

        #endregion Methods
    }
}
