/*
 * Holds the case list's filter state: a fixed list of primary filters, a fixed list of secondary
 * filters, the selected entry of each, and a text search string with an active flag. The
 * constructor builds both lists and then binds the instance to a UIPropertyBag, which holds the
 * selected indexes and the search text. Selection changes go through SetSelectedPrimaryFilter,
 * SetSelectedSecondaryFilter or SetTextSearchFilter, which decide whether to raise
 * SelectedFilterChanged. Two lazily created commands reset everything or switch the text search on
 * and off. Both are disabled while a blocking popup or an async task is running.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters;
using ObroRo.CodeStat.UI.Controls.CaseList.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CSS;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    public class CaseFiltersViewModel : ChildAsyncViewModel
    {
        #region fields

        /// <summary>
        /// The bag this instance is bound to; the custom and duration filters get their own named
        /// sub-bags from it.
        /// </summary>
        private readonly UIPropertyBag _uiSettings;

        private readonly ReadOnlyObservableCollection<PrimaryFilterViewModel> _primaryFilters;
        /// <summary>
        /// Null until the first selection. SetSelectedPrimaryFilter ignores null, so once set it
        /// stays set. The same holds for _selectedSecondaryFilter.
        /// </summary>
        private PrimaryFilterViewModel _selectedPrimaryFilter;

        private readonly ReadOnlyObservableCollection<SecondaryFilterViewModel> _secondaryFilters;
        private SecondaryFilterViewModel _selectedSecondaryFilter;

        private string _textSearchCriteria = string.Empty;
        /// <summary>
        /// Has three states. Null means never initialized: the getter reports it as false, and
        /// TextSearchCriteria and SetTextSearchFilter treat it specially. Otherwise it holds true
        /// or false.
        /// </summary>
        private bool? _isTextSearchFilterActive;

        /// <summary>
        /// Both commands are created on first access of their property and then reused.
        /// </summary>
        private DelegateCommand _resetFiltersCommand;
        private DelegateCommand<bool?> _activateTextSearchFilterCommand;

        #endregion

        public CaseFiltersViewModel( IRootContext rootContext, UIPropertyBag uiSettings )
            : base( rootContext )
        {
            if( uiSettings == null )
                throw new ArgumentNullException( "uiSettings" );

            _uiSettings = uiSettings;

            {
                // Local functions to get dynamic begin/end of month, because month, year may change over time,
                // if application is open multiple days 
                var getMonthBeginning = new Func<DateTime, DateTime>( date => new DateTime( date.Year, date.Month, 1 ) );
                // The last day comes from DaysInMonth, so a leap-year February ends on the 29th
                // and a 30-day month on the 30th. TimeHelper.EndOfDay is then applied to that day.
                var getMonthEnd =
                    new Func<DateTime, DateTime>(
                        date =>
                        TimeHelper.EndOfDay( new DateTime( date.Year, date.Month, DateTime.DaysInMonth( date.Year, date.Month ) ) ) );

                // Current month
                var getCurrentMonthBeginningDynamic = new Func<DateTime>( () => getMonthBeginning( DateTime.Now ) );
                var getCurrentMonthEndDynamic = new Func<DateTime>( () => getMonthEnd( DateTime.Now ) );

                // Previous month
                var getPreviousMonthBeginningDynamic = new Func<DateTime>( () => getMonthBeginning( DateTime.Now.AddMonths( -1 ) ) );
                // AddMonths(-1) moves a January date into December of the previous year, so the
                // previous-month range crosses the year boundary.
                var getPreviousMonthEndDynamic = new Func<DateTime>( () => getMonthEnd( DateTime.Now.AddMonths( -1 ) ) );

                // Current year
                var getYearToDateBeginningDynamic = new Func<DateTime>( () => new DateTime( DateTime.Now.Year, 1, 1 ) );

                // Custom start/end - keep at a fixed date/time during the runtime of the program
                var customStartValue = DateTime.Now;

                // Positions matter. The bag-bound SelectedPrimaryFilterIndex refers to entries by
                // place, and index 0, the all-cases filter, is both the default and the reset
                // target. Reordering therefore changes what a saved index selects. The custom
                // range runs from one month before customStartValue to customStartValue, and both
                // are fixed at construction. Each duration filter and the custom filter gets its
                // own sub-bag so their settings stay separate.
                var rootPrimaryFiltersImpl = new ObservableCollection<PrimaryFilterViewModel>
                {
                    new PrimaryAllCasesFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryAll ),
                    new PrimaryNeedsAssistanceCaseFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryNeedsAssistance ),
                    new PrimaryByCaseStatusFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryNew, false, CaseStatus.New ),
                    new PrimaryByCaseStatusFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryNotReviewed, true, CaseStatus.Completed ),
                    
                    new PrimaryByCaseStartTimeNotEarlierThanViewModel( LocalizableCaseListStrings.CaseFilterPrimaryLast24Hours,
                                                                       TimeSpan.FromHours( 24 ) ),
                    new PrimaryByCaseStartTimeNotEarlierThanViewModel( LocalizableCaseListStrings.CaseFilterPrimaryLast7days, TimeSpan.FromDays( 7 ) ),
                    new PrimaryByCaseStartDateRangeFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryPreviousMonth,
                                                                    getPreviousMonthBeginningDynamic, getPreviousMonthEndDynamic ),
                    new PrimaryByCaseStartDateRangeFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryCurrentMonth,
                                                                    getCurrentMonthBeginningDynamic, getCurrentMonthEndDynamic ),
                    new PrimaryByCaseStartDateRangeFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryYearToDate,
                                                                    getYearToDateBeginningDynamic, () => DateTime.Now ),
                    new PrimaryByCustomCaseStartDateFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryStartEndDate,
                                                                     customStartValue.AddMonths( -1 ), customStartValue,
                                                                     _uiSettings.CreateSubBag( "CustomDateRangeFilter" ) ),
                    new PrimaryByDurationFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryLongerThan, true, false,
                                                          _uiSettings.CreateSubBag( "LongerThanFilter" ) ),
                    new PrimaryByDurationFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryShorterThan, false, true,
                                                          _uiSettings.CreateSubBag( "ShorterThanFilter" ) ),
                    new PrimaryByDurationFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryByDuration, true, true,
                                                          _uiSettings.CreateSubBag( "ByDurationFilter" ) ),
                    new PrimaryMostRecentCasesFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryMostRecent, 1 ),
                    new PrimaryMostRecentCasesFilterViewModel( LocalizableCaseListStrings.CaseFilterPrimaryMost10Recent, 10 )
                };

                // Exposed read-only; the backing collection is local, so the list cannot change
                // after construction.
                _primaryFilters = new ReadOnlyObservableCollection<PrimaryFilterViewModel>( rootPrimaryFiltersImpl );
            }

            // As with the primary list, index 0 (Off) is the reset target and the default, and the
            // bag-bound SelectedSecondaryFilterIndex is a position in this list.
            var secondaryFilters = new ObservableCollection<SecondaryFilterViewModel>
            {
                new SecondaryAllCasesFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryOff ),
                new SecondaryCPRCasesFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryCPR ),
                new SecondaryContainsAudioFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryAudioReport, false ),
                new SecondaryContainsAudioFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryNoAudioReport, true ),
                new SecondaryContainsReportFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryContinuousCompleteReport, false,
                                                            ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE ),
                new SecondaryContainsReportFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryNoContinuousCompleteReport, true,
                                                            ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE ),
                new SecondaryContainsReportFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondary12LeadReport, false,
                                                            ReportType.REPORT_TYPE_TWELVE_LEAD ),
                new SecondaryContainsEventFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryShockEvent,
                                                           EventType.EventShockAdvisory, EventType.EventShockDelivered ),
                new SecondaryLNRSCasesFilterViewModel( LocalizableCaseListStrings.CaseFilterSecondaryLNRS ),
            };

            // Bind runs after both collections are assigned because the bound index setters, if
            // the bag drives them, look up entries in _primaryFilters and _secondaryFilters.
            _secondaryFilters = new ReadOnlyObservableCollection<SecondaryFilterViewModel>( secondaryFilters );

            // Bind programmatically because the binding value needs to be type safe.
            // Unfortunately XML serializer does not support type safe binding in XAML.
            _uiSettings.Bind( this, true );
        }

        /// <summary>
        /// Raised after a selection or the active text search changes, when the caller asked for
        /// it. ResetFilters raises it once for the whole reset.
        /// </summary>
        public event EventHandler SelectedFilterChanged;

        public void InvokeSelectedFilterChanged()
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null to invoke.
            var handler = SelectedFilterChanged;
            if( handler != null )
                handler( this, EventArgs.Empty );
        }

        #region Reset filters

        /// <summary>
        /// Throws when the command would be disabled. Each step passes false so that no event fires
        /// per step. A single SelectedFilterChanged is then raised at the end, even if only one
        /// part differed.
        /// </summary>
        private void ResetFilters()
        {
            if( !CanResetFilters() )
                throw new InvalidOperationException();

            SetSelectedPrimaryFilter( _primaryFilters.FirstOrDefault(), false );
            SetSelectedSecondaryFilter( _secondaryFilters.FirstOrDefault(), false );
            SetTextSearchFilter( string.Empty, false, false );

            InvokeSelectedFilterChanged();
        }

        public ICommand ResetFiltersCommand
        {
            get
            {
                // The execute action is passed through HandleExceptions, and CanResetFilters
                // decides whether the command is enabled.
                return _resetFiltersCommand ??
                       ( _resetFiltersCommand = new DelegateCommand( () => HandleExceptions( ResetFilters ), CanResetFilters ) );
            }
        }

        /// <summary>
        /// Enabled only when nothing blocks and something differs from the defaults: the primary
        /// filter is not on the first entry, the secondary filter is not on the first entry, or the
        /// text search is active. With everything at defaults and the search inactive, the result
        /// is false.
        /// </summary>
        private bool CanResetFilters()
        {
            return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks &&
                   ( _selectedPrimaryFilter != _primaryFilters.FirstOrDefault() ||
                     _selectedSecondaryFilter != _secondaryFilters.FirstOrDefault() || IsTextSearchFilterActive );
        }

        #endregion

        #region Activate text search filter

        /// <summary>
        /// A null parameter counts as true. Activating keeps the current criteria (null becomes
        /// empty) and raises no event. Deactivating clears the criteria and raises
        /// SelectedFilterChanged if anything changed.
        /// </summary>
        private void ActivateTextSearchFilter( bool? param )
        {
            if( param ?? true )
                SetTextSearchFilter( ( _textSearchCriteria ) ?? String.Empty, true, false );
            else
                SetTextSearchFilter( String.Empty, false, true );
        }

        public ICommand ActivateTextSearchFilterCommand
        {
            get
            {
                return _activateTextSearchFilterCommand ??
                       ( _activateTextSearchFilterCommand = new DelegateCommand<bool?>( p => HandleExceptions( () => ActivateTextSearchFilter( p ) ),
                                                                                        CanActivateTextSearchFilter ) );
            }
        }

        private bool CanActivateTextSearchFilter( bool? param )
        {
            bool b = param ?? true;

            // Enabled only when the requested state differs from the current one. A true or null
            // parameter while the search is active gives false, and so does false while it is
            // inactive.
            return !RootContext.HasBlockingPopup && !AsyncTaskManager.HasRunningTasks && !( IsTextSearchFilterActive == b );
        }


        #endregion

        #region Filter Selections

        public ReadOnlyObservableCollection<PrimaryFilterViewModel> PrimaryFilters
        {
            get { return _primaryFilters; }
        }

        /// <summary> 
        ///   If new value is different, raises the SelectedFilterChanged event. </summary>
        public PrimaryFilterViewModel SelectedPrimaryFilter
        {
            get { return _selectedPrimaryFilter; }
            set { SetSelectedPrimaryFilter( value, true ); }
        }

        /// <summary> 
        ///   Binding target property for the primary filter selection. </summary>
        [DependsOnProperty( "SelectedPrimaryFilter" )]
        [BoundWithUIPropertyBag( DefaultValue = "0" )]
        public int SelectedPrimaryFilterIndex
        {
            // IndexOf returns -1 while nothing is selected, since null is not an entry.
            get { return _primaryFilters.IndexOf( _selectedPrimaryFilter ); }
            set
            {
                // Negative values, such as that -1, are ignored and leave the selection as it is.
                // Other indexes go through the SelectedPrimaryFilter setter and so raise the event
                // on a change.
                if( value >= 0 )
                    SelectedPrimaryFilter = _primaryFilters[value];
            }
        }

        /// <summary>
        /// Returns whether the selection changed. A null value is refused with false and keeps the
        /// previous selection. Otherwise the result of ChangeRefProperty becomes changed, and the
        /// event fires only when changed and raiseEventIfChanged are both true.
        /// </summary>
        public bool SetSelectedPrimaryFilter( PrimaryFilterViewModel value, bool raiseEventIfChanged )
        {
            // Value may never be null.
            if( value == null )
                return false;

            bool changed = ChangeRefProperty( "SelectedPrimaryFilter", ref _selectedPrimaryFilter, value );

            if( changed )
            {
                if( raiseEventIfChanged )
                    InvokeSelectedFilterChanged();
            }
            return changed;
        }

        public ReadOnlyObservableCollection<SecondaryFilterViewModel> SecondaryFilters
        {
            get { return _secondaryFilters; }
        }

        /// <summary> 
        ///   If new value is different, raises the SelectedFilterChanged event. </summary>
        public SecondaryFilterViewModel SelectedSecondaryFilter
        {
            get { return _selectedSecondaryFilter; }
            set { SetSelectedSecondaryFilter( value, true ); }
        }

        /// <summary> 
        ///   Binding target property for the secondary filter selection. </summary>
        [DependsOnProperty( "SelectedSecondaryFilter" )]
        [BoundWithUIPropertyBag( DefaultValue = "0" )]
        public int SelectedSecondaryFilterIndex
        {
            // Follows the same rules as SelectedPrimaryFilterIndex: -1 when nothing is selected,
            // and negative values are ignored.
            get { return _secondaryFilters.IndexOf( _selectedSecondaryFilter ); }
            set
            {
                if( value >= 0 )
                    SelectedSecondaryFilter = _secondaryFilters[value];
            }
        }

        /// <summary>
        /// Mirrors SetSelectedPrimaryFilter for the secondary selection: null is refused with
        /// false, and the event follows only a change made with raiseEventIfChanged set.
        /// </summary>
        public bool SetSelectedSecondaryFilter( SecondaryFilterViewModel value, bool raiseEventIfChanged )
        {
            // Value may never be null.
            if( value == null )
                return false;

            bool changed = ChangeRefProperty( "SelectedSecondaryFilter", ref _selectedSecondaryFilter, value );

            if( changed )
            {
                if( raiseEventIfChanged )
                    InvokeSelectedFilterChanged();
            }
            return changed;
        }

        [DependsOnProperty( "TextSearchCriteria" )]
        public bool IsTextSearchFilterActive
        {
            get { return _isTextSearchFilterActive ?? default( bool ); }
            private set
            {
                // Skips only when a value is already stored and equal, so the first assignment
                // from null notifies even when it sets false.
                if( _isTextSearchFilterActive.HasValue && _isTextSearchFilterActive.Value == value )
                    return;

                _isTextSearchFilterActive = value;
                NotifyPropertyChanged( "IsTextSearchFilterActive" );
            }
        }

        [BoundWithUIPropertyBag( DefaultValue = "" )]
        public string TextSearchCriteria
        {
            get { return _textSearchCriteria; }
            set
            {
                // The event is raised only while the active flag is still null, that is, on the
                // first assignment. Later edits update the criteria and may switch the search on
                // without raising SelectedFilterChanged.
                bool raiseEventIfChanged = !( _isTextSearchFilterActive.HasValue );
                SetTextSearchFilter( value, null, raiseEventIfChanged );
            }
        }

        /// <summary>
        /// A null activate leaves the active state to the rules below. For example, "abc" with
        /// activate null while inactive switches the search on. An empty string with activate null
        /// on a never-set flag sets it to false. Activate false while active switches the search
        /// off and counts as a change.
        /// </summary>
        private void SetTextSearchFilter( String value, bool? activate, bool raiseEventIfChanged )
        {
            bool changed = ChangeRefProperty( "TextSearchCriteria", ref _textSearchCriteria, value );

            // Only an explicit change of the active state forces changed to true. The automatic
            // switch-on below does not, so it raises the event only when the criteria text itself
            // changed.
            if( activate.HasValue && IsTextSearchFilterActive != activate )
            {
                IsTextSearchFilterActive = activate.Value;
                changed = true;
            }
            else if( !String.IsNullOrEmpty( value ) && !IsTextSearchFilterActive )
            {
                IsTextSearchFilterActive = true;
            }
            else if( !( _isTextSearchFilterActive.HasValue ) )
            {
                // Initializes a never-set flag to false so that later calls see a stored value.
                IsTextSearchFilterActive = false;
            }

            if( changed )
            {
                if( raiseEventIfChanged )
                    InvokeSelectedFilterChanged();
            }
        }

        public bool AreAllFiltersSelected
        {
            // True once both selections and the text search flag have each been set. A reset keeps
            // it true, since it assigns the first entries and an explicit false.
            get { return _selectedPrimaryFilter != null && _selectedSecondaryFilter != null && _isTextSearchFilterActive != null; }
        }

        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        #endregion
    }
}
