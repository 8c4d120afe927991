using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.Entities;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    /// <summary>
    /// An implementation of <see cref="IUICancellableOperationWithIterations"/>
    /// that opens the cases committed to the report one at a time and asks them
    /// to calculate the CPR statistics.  Will then filter for statistics ranges
    /// to know which cases goes into a report and which do not.
    /// </summary>
    internal abstract class CPRSummaryCancellableOperationViewModelBase : IterativeCancelableOperationViewModel<ICaseSummaryEntity>
    {
        #region Private Readonly Fields.
        /// <summary>
        /// Repository session for data access.
        /// </summary>
        private readonly IDatabaseRepositorySession _repositorySession;

        /// <summary>
        /// Case list filter.
        /// </summary>
        private readonly ICaseFilter _caseFilter;

        /// <summary>
        /// Needs Assistance case count.
        /// </summary>
        private readonly int _needsAssistanceCaseCount;

        /// <summary>
        /// Total case count in the database.
        /// </summary>
        private readonly int _totalDatabaseCaseCount;

        /// <summary>
        /// Count of cases selected to be on the report.
        /// </summary>
        private readonly int _selectedCaseCount;

        /// <summary>
        /// Criteria for creating CPR report.
        /// </summary>
        private readonly ICPRSummaryCriteria _criteria;

        /// <summary>
        /// CaseList View model to use while bulk loading cases (to avoid DB connection contention).
        /// </summary>
        private readonly CaseListViewModel _caseListViewModel;

        /// <summary>
        /// How the report being printed can be used to select statistics output.
        /// </summary>
        private readonly PrintMode _printMode;
        #endregion

        #region Private Fields
        /// <summary>
        /// By-Report statistics, for all cases in range.
        /// </summary>
        private readonly List<IReportCPRStatisticsEntity> _byReportStatistics;

        /// <summary>
        /// The checker used to determine whether a <see cref="ICPRStatisticsEntity"/>
        /// instance matches the range supplied.
        /// </summary>
        private readonly CPRSummaryCriteriaChecker _checker;
        #endregion

        #region Constructor
        /// <summary>
        /// Construct an instance of <see cref="CPRSummaryCancellableOperationViewModelBase"/> class
        /// </summary>
        /// <param name="rootContext">
        /// Root context.
        /// </param>
        /// <param name="caseListViewModel">
        /// Case list view model.
        /// </param>
        /// <param name="repositorySession">
        /// Database session to be used to load cases and reports.
        /// </param>
        /// <param name="selectedCases">
        /// All cases that satisfy the case list filter.
        /// </param>
        /// <param name="caseFilter">
        /// Case list filter.
        /// </param>
        /// <param name="totalDatabaseCaseCount">
        /// Total number of cases in the database.
        /// </param>
        /// <param name="criteria">
        /// Criteria to use.
        /// </param>
        /// <param name="printMode">
        /// How the report being printed can be used to select statistics output.
        /// </param>
        protected CPRSummaryCancellableOperationViewModelBase(IRootContext rootContext, CaseListViewModel caseListViewModel, IDatabaseRepositorySession repositorySession, IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter, int totalDatabaseCaseCount, ICPRSummaryCriteria criteria, PrintMode printMode)
            : base(rootContext, LocalizableReportsPrintingStrings.ReportsPopupCaption, selectedCases.Where(it => !it.NeedsAssistance))
        {
            // Cases that need assistance are removed from the iterated items here. They are only
            // counted, never loaded or analysed.
            if (repositorySession == null)
            {
                throw new ArgumentNullException("repositorySession");
            }

            if (selectedCases == null)
            {
                throw new ArgumentNullException("selectedCases");
            }

            if (caseFilter == null)
            {
                throw new ArgumentNullException("caseFilter");
            }

            if (criteria == null)
            {
                throw new ArgumentNullException("criteria");
            }

            _repositorySession = repositorySession;
            _caseFilter = caseFilter;
            // The two counts split the same input. For example, 10 selected cases with 2 needing
            // assistance give NeedsAssistanceCaseCount 2 and SelectedCaseCount 8, and 8
            // iterations.
            _needsAssistanceCaseCount = selectedCases.Where(it => it.NeedsAssistance).Count();
            _totalDatabaseCaseCount = totalDatabaseCaseCount;
            _selectedCaseCount = selectedCases.Where(it => !it.NeedsAssistance).Count();
            _criteria = criteria;
            _caseListViewModel = caseListViewModel;
            _printMode = printMode;

            // CPR operations
            _byReportStatistics = new List<IReportCPRStatisticsEntity>();
            // The checker is built once from the criteria, so every case in the run is tested
            // against the same ranges.
            _checker = new CPRSummaryCriteriaChecker(_criteria);
        }
        #endregion

        #region IIterative Members
        /// <summary>
        /// Returns a new <see cref="string" /> representing the formatted
        /// progress reported by this IIIterative class.
        /// </summary>
        /// <param name="currentItem">
        /// The current item count.
        /// </param>
        /// <param name="totalItems">
        /// The total item count.
        /// </param>
        protected override String FormatProgressString(int currentItem, int totalItems)
        {
            // The localized format receives the current item first, then the total.
            return String.Format(
                                LocalizableReportsPrintingStrings.CPRSummaryReportGatheringStatistics,
                                currentItem,
                                totalItems);
        }

        /// <summary>
        /// Performs a single iteration.
        /// Method tries to de-serialize the report selected case, ask CPR to produce CPR statistics for it and
        /// tests if the statistics match the user-entered range ranges.
        /// </summary>
        /// <remarks>
        /// Executed on a worker thread when <see cref="CPRSummaryCancellableOperationViewModel"/> operation runs.
        /// </remarks>
        /// <param name="target">
        /// The case to process.
        /// </param>
        /// <param name="dispatcher">
        /// Dispatcher to invoke any code on UI thread.  Not used.
        /// </param>
        protected override void RunIteration(ICaseSummaryEntity target, Dispatcher dispatcher)
        {
            // Each case is fully loaded and then disposed at the end of its iteration, so only one
            // case is held open at a time.
            using (var caseEntity = _repositorySession.CaseDataAccessor.LoadCase(target.CasePersistentId, EntityLoadMode.ReadOnlyWithoutLock))
            {
                foreach (IDevicePatientRecordEntity dpr in caseEntity.DevicePatientRecords)
                {
                    // Only reports with CPR data are analysed. A device record can add several
                    // entries, one per such report, and a case without any adds nothing.
                    IEnumerable<IReportEntity> cprReports =
                        dpr.Reports.Where(x => x.HasCPRReport);
                    foreach (var cprReport in cprReports)
                    {
                        // Only CPRAlgorithmException is handled. That report is skipped and
                        // logged, and the loop goes on with the next one. Any other exception
                        // leaves this method.
                        try
                        {
                            var reportCPRStatistics =
                                CalculateStatistics(cprReport);

                            // Statistics outside the user's ranges are dropped without any log
                            // entry.
                            if (_checker.IsMatch(reportCPRStatistics.Statistics))
                            {
                                // This runs on the worker thread. The list is read in
                                // OnIterationsFinished after all iterations are done.
                                _byReportStatistics.Add(reportCPRStatistics);
                            }
                        }
                        catch (CPRAlgorithmException e)
                        {
                            // The record id and the algorithm's message are logged as
                            // user-relevant, so the user can see which record was left out and
                            // why.
                            ApplicationWideServices.
                                Lookup<IEventLoggingService>().EventLogger.
                                    LogInfo(
                                        String.Format(
                                            LocalizableReportsPrintingStrings.CPRSummaryReportCaseWasExcludedFromReport,
                                            cprReport.ParentDevicePatientRecord.RecordId.ToString(),
                                            e.Message),
                                        LogCategory.UserRelevant);


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the CPR statistics for the given report.
        /// </summary>
        /// <param name="report">
        /// The report record to use.
        /// </param>
        /// <returns>
        /// A <see cref="ReportCPRStatisticsEntity"/> instance wrapping the
        /// information that will be entered into the report.
        /// </returns>
        /// <exception cref="CPRAlgorithmException">
        /// An error occurred while running the CPR algorithms.
        /// </exception>
        private static IReportCPRStatisticsEntity CalculateStatistics(IReportEntity report)
        {
            CodeStatDataModel.Entities.Abstract.ICPRStatisticsEntity entity;
            // The out value is used only after the result has been checked for Success.
            CPRAlgorithmResult calcResult = report.CPRData.GetByMinuteStatistics(out entity);

            // Any result other than Success becomes an exception, so the caller skips the report
            // instead of adding partial statistics.
            if (calcResult != CPRAlgorithmResult.Succeeded)
            {
                throw new CPRAlgorithmException(calcResult.ToLocalizedErrorMessage());
            }

            // Only the overall interval is kept. The per-minute intervals are not used in the
            // summary.
            var overallInterval = entity.StatisticsIntervals.OverallStatistics;

            // Incident id, adjusted case start and device model are taken from the owning case and
            // device record, so all reports of one record share them.
            var reportCPRStatisticsEntity = new ReportCPRStatisticsEntity(
                report.ParentDevicePatientRecord.ParentCase.Incident.UserEnteredIncidentId,
                report.ParentDevicePatientRecord.ParentCase.GetAdjustedStartTime(),
                report.ParentDevicePatientRecord.DeviceModel,
                entity.IsCPRDataEdited,
                overallInterval);

            return reportCPRStatisticsEntity;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets by report statistics.
        /// </summary>
        protected List<IReportCPRStatisticsEntity> ByReportStatistics
        {
            get { return _byReportStatistics; }
        }

        /// <summary>
        /// Gets the case filter.
        /// </summary>
        protected ICaseFilter CaseFilter
        {
            get { return _caseFilter; }
        }

        /// <summary>
        /// Gets the criteria.
        /// </summary>
        protected ICPRSummaryCriteria Criteria
        {
            get { return _criteria; }
        }

        /// <summary>
        /// Gets the total database case count.
        /// </summary>
        protected int TotalDatabaseCaseCount
        {
            get { return _totalDatabaseCaseCount; }
        }

        /// <summary>
        /// Gets the selected case count.
        /// </summary>
        protected int SelectedCaseCount
        {
            get { return _selectedCaseCount; }
        }

        /// <summary>
        /// Gets the needs assistance count.
        /// </summary>
        protected int NeedsAssistanceCaseCount
        {
            get { return _needsAssistanceCaseCount; }
        }

        /// <summary>
        /// CaseList View model to use while bulk loading cases (to avoid DB connection contention).
        /// </summary>
        protected CaseListViewModel CaseListViewModel
        {
            get { return _caseListViewModel; }
        }

        /// <summary>
        /// Gets a value indicating how the report being printed can be used to select statistics output.
        /// </summary>
        protected PrintMode PrintMode
        {
            get { return this._printMode; }
        }

        /// <summary>
        /// Repository session for data access.
        /// </summary>
        protected IDatabaseRepositorySession RepositorySession
        {
            get
            {
                return _repositorySession;
            }
        }
        #endregion
    }
}
