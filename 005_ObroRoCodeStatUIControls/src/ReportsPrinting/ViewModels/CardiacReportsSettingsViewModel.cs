/*
 * Backs the cardiac report settings dialog: it lets the user pick which cardiac reports to produce
 * and the filters for them, and decides whether printing and preview are allowed. The constructor
 * builds every option list, from enum values or from the repository's intervention selection
 * items, and only then calls UISettings.Bind, because the bound index properties read and write
 * positions in those lists. Each filter has a selected item plus an integer index property
 * carrying a default value; the two keep each other in step through change notifications.
 * CanPrint, CanPrintPreview and the string indexer share one rule: with the survival report
 * checked, the response time start point must come before the end point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    /// <summary>
    /// Adds to the base settings view model the cardiac report checkboxes, their filter selections,
    /// and the response time ordering check.
    /// </summary>
    public class CardiacReportsSettingsViewModel : ReportSettingsViewModelBase
    {
        /// <summary>
        /// Kept after construction because InitializeInterventionList reads the configuration
        /// accessor through it.
        /// </summary>
        private readonly IDatabaseRepositorySession _repositorySession;

        // ---- Backing variables for bindable properties ----
        private bool _isCardiacReportsFlowDiagramChecked;
        private bool _isSurvivalResponseTimeChecked;
        private bool _isMyocardialReportsFlowDiagramChecked;
        private EnumLocalizer<InitialRhythmType> _selectedInitialRhythm;
        private EnumLocalizer<CardiacBystanderCPR> _selectedCardiacBystanderCPR;
        private EnumLocalizer<SurvivedTo> _selectedSurvivedTo;
        private EnumLocalizer<ResponseTimePoint> _selectedResponseTimeStartPoint;
        private EnumLocalizer<ResponseTimePoint> _selectedResponseTimeEndPoint;
        private OptionViewModel<ISelectionItemEntity> _selectedIntervention;
        private EnumLocalizer<CardiacSTElevation> _selectedSTElevation;

        // ---- Constructors ----
        public CardiacReportsSettingsViewModel(UIPropertyBag uiSettings, IDatabaseRepositorySession repositorySession,
            IRootContext rootContext, Action<ReportSettingsViewModelBase> print, Action<ReportSettingsViewModelBase, Action> preview)
            : base(uiSettings, rootContext, print, preview)
        {
            // Must be assigned before the list builders run, since the storage type and
            // intervention items are both read from this session.
            _repositorySession = repositorySession;
            
            InitialRhythmList = InitializeInitialRhythmList();
            CardiacBystanderCPRList = InitializeCardiacBystanderCPRList();
            // The storage type decides whether hospital-only omissions apply to this list.
            SurvivedToList = InitializeSurvivedToList(_repositorySession.StorageType);
            ResponseTimePointList = InitializeResponseTimePointList(_repositorySession.StorageType);
            // InitializeInterventionList also assigns InterventionList itself and returns that
            // same list.
            InterventionList = InitializeInterventionList();
            STElevationList = InitializeSTElevationList();

            DisplayName = Resources.LocalizableReportsPrintingStrings.CardiacReportsDialogCaption;
            IsEMSDatabase = _repositorySession.StorageType == CaseStorageType.EMS;

            // Field definitions are synchronized first so the hidden flag read on the next line is
            // current.
            _repositorySession.ConfigurationAccessor.SynchronizeFieldDefinitions(SynchronizationOptions.Default);
            IsInterventionVisible = !_repositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.TypeOfIntervention).IsHidden;

            // Runs last: the bound index setters index into the lists above, which would still be
            // null before this point.
            UISettings.Bind(this, true);
        }

        // ---- Bindable properties ----
        public bool IsEMSDatabase { get; private set; }
        public bool IsInterventionVisible { get; private set; }

        /// <summary>
        /// Bound properties take the attribute's DefaultValue, given as a string such as "false",
        /// "0" or "-1".
        /// </summary>
        [BoundWithUIPropertyBagAttribute(DefaultValue = "false")]
        public bool IsCardiacReportsFlowDiagramChecked
        {
            get { return _isCardiacReportsFlowDiagramChecked; }
            set { ChangeValueProperty("IsCardiacReportsFlowDiagramChecked", ref _isCardiacReportsFlowDiagramChecked, value); }
        }

        public List<EnumLocalizer<InitialRhythmType>> InitialRhythmList { get; private set; }

        public EnumLocalizer<InitialRhythmType> SelectedInitialRhythm
        {
            get { return _selectedInitialRhythm; }
            set
            {
                // ChangeRefProperty returns true only when the value changed, so the index
                // notification is raised only for real changes.
                if (ChangeRefProperty("SelectedInitialRhythm", ref _selectedInitialRhythm, value))
                {
                    NotifyPropertyChanged("SelectedInitialRhythmIndex");
                }
            }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "0")]
        public int SelectedInitialRhythmIndex
        {
            // IndexOf returns -1 while nothing is selected, so the index reads -1 until a
            // selection exists.
            get { return InitialRhythmList.IndexOf(SelectedInitialRhythm); }
            // Negative values leave the selection unchanged; only a non-negative index picks an
            // item.
            set { if (value >= 0) SelectedInitialRhythm = InitialRhythmList[value]; }
        }

        public List<EnumLocalizer<CardiacBystanderCPR>> CardiacBystanderCPRList { get; private set; }

        public EnumLocalizer<CardiacBystanderCPR> SelectedCardiacBystanderCPR
        {
            get { return _selectedCardiacBystanderCPR; }
            set
            {
                if (ChangeRefProperty("SelectedCardiacBystanderCPR", ref _selectedCardiacBystanderCPR, value))
                {
                    NotifyPropertyChanged("SelectedCardiacBystanderCPRIndex");
                }
            }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "0")]
        public int SelectedCardiacBystanderCPRIndex
        {
            get { return CardiacBystanderCPRList.IndexOf(SelectedCardiacBystanderCPR); }
            set { if (value >= 0) SelectedCardiacBystanderCPR = CardiacBystanderCPRList[value]; }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "false")]
        public bool IsSurvivalResponseTimeChecked
        {
            get { return _isSurvivalResponseTimeChecked; }
            set { ChangeValueProperty("IsSurvivalResponseTimeChecked", ref _isSurvivalResponseTimeChecked, value); }
        }

        public List<EnumLocalizer<SurvivedTo>> SurvivedToList { get; private set; }

        public EnumLocalizer<SurvivedTo> SelectedSurvivedTo
        {
            get { return _selectedSurvivedTo; }
            set
            {
                if (ChangeRefProperty("SelectedSurvivedTo", ref _selectedSurvivedTo, value))
                {
                    NotifyPropertyChanged("SelectedSurvivedToIndex");
                }
            }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "0")]
        public int SelectedSurvivedToIndex
        {
            get { return SurvivedToList.IndexOf(SelectedSurvivedTo); }
            // The list is one entry shorter for hospital storage, so an index is accepted only if
            // it falls inside the current list; otherwise the selection stays as it was.
            set { if (value >= 0 && value < SurvivedToList.Count) SelectedSurvivedTo = SurvivedToList[value]; }
        }

        public List<EnumLocalizer<ResponseTimePoint>> ResponseTimePointList { get; private set; }

        public EnumLocalizer<ResponseTimePoint> SelectedResponseTimeStartPoint
        {
            get { return _selectedResponseTimeStartPoint; }
            set
            {
                if (ChangeRefProperty("SelectedResponseTimeStartPoint", ref _selectedResponseTimeStartPoint, value))
                {
                    NotifyPropertyChanged("SelectedResponseTimeStartPointIndex");
                    // The end point is notified too, so its validation in the indexer re-runs; the
                    // ordering rule depends on both points.
                    NotifyPropertyChanged("SelectedResponseTimeEndPoint");
                }
            }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "0")]
        public int SelectedResponseTimeStartPointIndex
        {
            get { return ResponseTimePointList.IndexOf(SelectedResponseTimeStartPoint); }
            set { if (value >= 0) SelectedResponseTimeStartPoint = ResponseTimePointList[value]; }
        }

        public EnumLocalizer<ResponseTimePoint> SelectedResponseTimeEndPoint
        {
            get { return _selectedResponseTimeEndPoint; }
            set
            {
                if (ChangeRefProperty("SelectedResponseTimeEndPoint", ref _selectedResponseTimeEndPoint, value))
                {
                    NotifyPropertyChanged("SelectedResponseTimeEndPointIndex");
                    // Mirrors the start point setter so that both points show the same ordering
                    // error together.
                    NotifyPropertyChanged("SelectedResponseTimeStartPoint");
                }
            }
        }

        /// <summary>
        /// The default of -1 means no stored end point, which the setter turns into the last point.
        /// </summary>
        [BoundWithUIPropertyBagAttribute(DefaultValue = "-1")]
        public int SelectedResponseTimeEndPointIndex
        {
            get { return ResponseTimePointList.IndexOf(SelectedResponseTimeEndPoint); }
            set
            {
                // adjust end point to have the index of the statistic enough high
                var selectedIndex = value;
                // Example: with five points, an index of -1 becomes 4, so the end point is the
                // last point. With the start point at index 0, the rule 0 < 4 then holds.
                if (selectedIndex < 0)
                    selectedIndex = ResponseTimePointList.Count() - 1;
                SelectedResponseTimeEndPoint = ResponseTimePointList[selectedIndex];
            }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "false")]
        public bool IsMyocardialReportsFlowDiagramChecked
        {
            get { return _isMyocardialReportsFlowDiagramChecked; }
            set { ChangeValueProperty("IsMyocardialReportsFlowDiagramChecked", ref _isMyocardialReportsFlowDiagramChecked, value); }
        }

        public List<OptionViewModel<ISelectionItemEntity>> InterventionList { get; private set; }

        public OptionViewModel<ISelectionItemEntity> SelectedIntervention
        {
            get { return _selectedIntervention; }
            set
            {
                if (ChangeRefProperty("SelectedIntervention", ref _selectedIntervention, value))
                {
                    NotifyPropertyChanged("SelectedInterventionIndex");
                }
            }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "0")]
        public int SelectedInterventionIndex
        {
            get { return InterventionList.IndexOf(SelectedIntervention); }
            set { if (value >= 0 && value < InterventionList.Count) SelectedIntervention = InterventionList[value]; }
        }

        public List<EnumLocalizer<CardiacSTElevation>> STElevationList { get; private set; }

        public EnumLocalizer<CardiacSTElevation> SelectedSTElevation
        {
            get { return _selectedSTElevation; }
            set
            {
                if (ChangeRefProperty("SelectedSTElevation", ref _selectedSTElevation, value))
                {
                    NotifyPropertyChanged("SelectedSTElevationIndex");
                }
            }
        }

        [BoundWithUIPropertyBagAttribute(DefaultValue = "0")]
        public int SelectedSTElevationIndex
        {
            get { return STElevationList.IndexOf(SelectedSTElevation); }
            set { if (value >= 0) SelectedSTElevation = STElevationList[value]; }
        }

        // ---- Core override ----

        protected override bool CanPrint()
        {
            // Printing needs everything preview needs, plus whatever the base class checks for
            // printing.
            return CanPrintPreview() && base.CanPrint();
        }

        protected override bool CanPrintPreview()
        {
            // At least one of the three reports must be checked, and the point ordering must hold,
            // before the base check is consulted; otherwise the result is false.
            if (IsCardiacReportsFlowDiagramChecked || IsSurvivalResponseTimeChecked || IsMyocardialReportsFlowDiagramChecked)
            {
                if (IsResponseTimeStartPointCorrect())
                {
                    return base.CanPrintPreview();
                }
            }
            return false;
        }

        private static List<EnumLocalizer<InitialRhythmType>> InitializeInitialRhythmList()
        {
            // Enum.GetValues lists members ordered by their underlying value, so index 0 is the
            // lowest-valued member other than Unspecified.
            return Enum.GetValues(typeof(InitialRhythmType)).Cast<InitialRhythmType>()
                       .Where(enumValue => enumValue != InitialRhythmType.Unspecified).Select(enumValue => new EnumLocalizer<InitialRhythmType>(enumValue, enumValue.ToLocalizedString())).ToList();
        }

        private static List<EnumLocalizer<CardiacBystanderCPR>> InitializeCardiacBystanderCPRList()
        {
            return Enum.GetValues(typeof(CardiacBystanderCPR)).Cast<CardiacBystanderCPR>().Where(enumValue => enumValue != CardiacBystanderCPR.Unspecified)
                       .Select(enumValue => new EnumLocalizer<CardiacBystanderCPR>(enumValue, enumValue.ToLocalizedString())).ToList();
        }

        private static List<EnumLocalizer<SurvivedTo>> InitializeSurvivedToList(CaseStorageType caseStorageType)
        {
            // Returns false only for DischargedFromHospital on hospital storage. On EMS storage
            // every value except Unspecified passes, so the hospital list is one shorter.
            Func<CaseStorageType, SurvivedTo, bool> predIgnoreSurvivedToOnHosp=
                (storageType, enumValue) => storageType != CaseStorageType.Hospital || enumValue != SurvivedTo.DischargedFromHospital;

            return Enum.GetValues(typeof(SurvivedTo)).Cast<SurvivedTo>().Where(enumValue=> enumValue!=SurvivedTo.Unspecified && predIgnoreSurvivedToOnHosp(caseStorageType,enumValue))
                       .Select(enumValue => new EnumLocalizer<SurvivedTo>(enumValue, enumValue.ToLocalizedString())).ToList();
        }

        /// <summary>
        /// The list follows enum value order, and IsResponseTimeStartPointCorrect compares
        /// positions in this list, so list order is what defines earlier and later.
        /// </summary>
        private static List<EnumLocalizer<ResponseTimePoint>> InitializeResponseTimePointList(CaseStorageType caseStorageType)
        {
            // ResponseTimePoint has neither a None nor a point that hospital databases drop, so
            // every point is listed. Labels are localized per storage type, so the same point can
            // read differently between databases.
            return Enum.GetValues(typeof(ResponseTimePoint)).Cast<ResponseTimePoint>()
                       .Select(enumValue => new EnumLocalizer<ResponseTimePoint>(enumValue, enumValue.ToLocalizedString(caseStorageType))).ToList();
        }

        private List<OptionViewModel<ISelectionItemEntity>> InitializeInterventionList()
        {
            // The intervention items are synchronized before they are read, so the list reflects
            // the current configuration.
            _repositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.TypeOfIntervention, SynchronizationOptions.Default);
            var selectionItemList = _repositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.TypeOfIntervention);
            InterventionList = new List<OptionViewModel<ISelectionItemEntity>>();

            // Items keep the order the accessor returns; each one is shown by its Text, with the
            // entity itself kept as the option's value.
            foreach (ISelectionItemEntity item in selectionItemList)
            {
                InterventionList.Add(new OptionViewModel<ISelectionItemEntity>(item.Text, item));
            }

            return InterventionList;
        }

        private static List<EnumLocalizer<CardiacSTElevation>> InitializeSTElevationList()
        {
            return Enum.GetValues(typeof(CardiacSTElevation)).Cast<CardiacSTElevation>().Where(enumValue => enumValue != CardiacSTElevation.Unspecified)
                       .Select(enumValue => new EnumLocalizer<CardiacSTElevation>(enumValue, enumValue.ToLocalizedString())).ToList();
        }

        /// <summary>
        /// Gives the validation message for a property name, or null when that property has no
        /// error.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // Turning the survival report on or off changes whether the ordering rule applies,
                // so both point properties are re-notified to refresh their errors; the checkbox
                // itself never reports an error.
                if (columnName == "IsSurvivalResponseTimeChecked")
                {
                    // Both are taken into account
                    NotifyPropertyChanged("SelectedResponseTimeStartPoint");
                    NotifyPropertyChanged("SelectedResponseTimeEndPoint");
                    return null;
                }
                // Both points show the same message, because the rule compares them to each other.
                if (columnName == "SelectedResponseTimeStartPoint" || columnName == "SelectedResponseTimeEndPoint")
                {
                    if (!IsResponseTimeStartPointCorrect())
                    {
                        return Resources.LocalizableReportsPrintingStrings.CardiacReportsStartPointLessThanEndPoint;
                    }
                    return null;
                    
                }
                return null;
            }
        }

        /// <summary>
        /// Always true while the survival report is unchecked, so the points do not block the other
        /// reports.
        /// </summary>
        private bool IsResponseTimeStartPointCorrect()
        {
            if (!IsSurvivalResponseTimeChecked)
                return true;

            // The comparison is strict, so equal points fail. Example: start at 2 and end at 2
            // gives false. An unset point has position -1, so an unset start with a set end
            // passes.
            return ResponseTimePointList.IndexOf(SelectedResponseTimeStartPoint) <
                   ResponseTimePointList.IndexOf(SelectedResponseTimeEndPoint);
        }
    }
}
