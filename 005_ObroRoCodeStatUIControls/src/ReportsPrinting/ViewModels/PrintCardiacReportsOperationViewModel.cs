/*
 * Gathers summary data for each selected cardiac report type, one iteration per type, under the
 * progress and cancel handling of IterativeCancelableOperationViewModel. Each RunIteration asks
 * the reports repository session for the data set matching the target, passing the shared case
 * list, filter and total count plus that report's own parameters. It then hands the result to
 * CaseListViewModel.SetSummaryReportData on the dispatcher's thread together with the print mode.
 * The constructor only stores its arguments, and of the arguments it checks only the repository
 * session for null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    /// <summary>
    /// This exists to do the long (time-consuming) operation of generating the corresponding
    /// reports data for a bunch of selected individual / summary reports so that when the
    /// separate "Print Selected Reports" operation runs, it'll run quickly.
    /// </summary>
    internal sealed class PrintCardiacReportsOperationViewModel : IterativeCancelableOperationViewModel<CardiacReportsType>
    {
        /// <summary>
        /// Receives each gathered data set; it is not null-checked here.
        /// </summary>
        private readonly CaseListViewModel _caseListViewModel;
        private readonly IReportsDataRepositorySession _reportsRepositorySession;
        /// <summary>
        /// Parameters for the cardiac arrest flow report.
        /// </summary>
        private readonly InitialRhythmType _initialRhythmType;
        private readonly CardiacBystanderCPR _cardiacBystanderCPR;
        /// <summary>
        /// Survived-to outcome and the start and end points that define response time, used only
        /// for the survival report.
        /// </summary>
        private readonly SurvivedTo _survivedTo;
        private readonly ResponseTimePoint _responseTimeStartPoint;
        private readonly ResponseTimePoint _responseTimeEndPoint;
        /// <summary>
        /// Intervention and ST-elevation choices, used only for the myocardial infarction report.
        /// </summary>
        private readonly ISelectionItemEntity _intervention;
        private readonly CardiacSTElevation _stElevation;
        /// <summary>
        /// The filter, case set and database total are passed unchanged to every data query.
        /// </summary>
        private readonly ICaseFilter _caseFilter;
        private readonly IEnumerable<ICaseSummaryEntity> _allCases;
        private readonly int _totalDatabaseCaseCount;
        /// <summary>
        /// Forwarded with each result so the case list knows how to use the data it receives.
        /// </summary>
        private readonly PrintMode _printMode;

        public PrintCardiacReportsOperationViewModel(IRootContext rootContext, 
                                                     CaseListViewModel caseListViewModel, 
                                                     IReportsDataRepositorySession reportsRepositorySession, 
                                                     InitialRhythmType initialRhythmType, 
                                                     CardiacBystanderCPR cardiacBystanderCPR,
                                                     SurvivedTo survivedTo, 
                                                     ResponseTimePoint responseTimeStartPoint, 
                                                     ResponseTimePoint responseTimeEndPoint,
                                                     ISelectionItemEntity intervention,
                                                     CardiacSTElevation stElevation,
                                                     IEnumerable<CardiacReportsType> summaryReports, 
                                                     ICaseFilter caseFilter, 
                                                     IEnumerable<ICaseSummaryEntity> allCases, 
                                                     int totalDatabaseCaseCount, 
                                                     PrintMode printMode)
            : base(rootContext, LocalizableReportsPrintingStrings.ReportsPopupCaption, summaryReports)
        {
            if (reportsRepositorySession == null)
            {
                throw new ArgumentNullException("reportsRepositorySession");
            }

            _caseListViewModel = caseListViewModel;
            _reportsRepositorySession = reportsRepositorySession;
            _caseFilter = caseFilter;
            _allCases = allCases;
            _totalDatabaseCaseCount = totalDatabaseCaseCount;
            _printMode = printMode;
            _initialRhythmType = initialRhythmType;
            _cardiacBystanderCPR = cardiacBystanderCPR;
            _survivedTo = survivedTo;
            _responseTimeStartPoint = responseTimeStartPoint;
            _responseTimeEndPoint = responseTimeEndPoint;
            _intervention = intervention;
            _stElevation = stElevation;
        }

        /// <summary>
        /// Called for each step with the 1-based current item and the total; for example, two
        /// selected reports show "1" of "2" and then "2" of "2" in the localized string.
        /// </summary>
        protected override string FormatProgressString(int currentItem, int totalItems)
        {
            return string.Format(LocalizableReportsPrintingStrings.CardiacSummaryReportGatheringStatisticsForReports, 
                                 currentItem, 
                                 totalItems);
        }
        /// <summary>
        /// Each branch is independent, and a target that matches none of the three types produces
        /// no data and no call. The query runs on the thread the base class uses for the iteration.
        /// </summary>
        protected override void RunIteration(CardiacReportsType target, Dispatcher dispatcher)
        {

            if (target == CardiacReportsType.CardiacArrestReport)
            {
                ICardiacArrestFlowReportData reportData = _reportsRepositorySession.GetCardiacArrestFlowReportData(_allCases, 
                                                                                                                    _caseFilter, 
                                                                                                                    _totalDatabaseCaseCount, 
                                                                                                                    _initialRhythmType,
                                                                                                                    _cardiacBystanderCPR);

                // Dispatcher.Invoke blocks until the dispatcher's thread has run
                // SetSummaryReportData, so a result is delivered before the next iteration starts.
                dispatcher.Invoke(DispatcherPriority.Normal, 
                                  new Action(() => _caseListViewModel.SetSummaryReportData(reportData, _printMode)));
            }

            if (target == CardiacReportsType.CardiacSurvivalReport)
            {
                // Survival data depends on the outcome level and on the response-time interval
                // chosen by the two time points.
                ICardiacSurvivalVsResponseTimeReportData reportData = _reportsRepositorySession.GetCardiacSurvivalVsResponseTimeReportData(_allCases,
                                                                                                                                           _caseFilter,
                                                                                                                                           _totalDatabaseCaseCount,
                                                                                                                                           _survivedTo,
                                                                                                                                           _responseTimeStartPoint,
                                                                                                                                           _responseTimeEndPoint);

                dispatcher.Invoke(DispatcherPriority.Normal, 
                                  new Action(() => _caseListViewModel.SetSummaryReportData(reportData, _printMode)));

            }

            if (target == CardiacReportsType.CardiacMyocardialReport)
            {
                // Myocardial infarction data is narrowed by the chosen intervention and
                // ST-elevation setting.
                ICardiacMyocardialInfarctionReportData reportData = _reportsRepositorySession.GetCardiacMyocardialInfarctionReportData(_allCases,
                                                                                                                                        _caseFilter,
                                                                                                                                        _totalDatabaseCaseCount,
                                                                                                                                        _intervention,
                                                                                                                                        _stElevation);

                // Same synchronous hand-off as the other branches, with the same print mode.
                dispatcher.Invoke(DispatcherPriority.Normal,
                                  new Action(() => _caseListViewModel.SetSummaryReportData(reportData, _printMode)));

            }
        }
    }
}
