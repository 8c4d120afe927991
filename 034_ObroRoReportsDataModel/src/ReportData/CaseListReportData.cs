using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    /// <summary>
    /// Case List report
    /// </summary>
    public class CaseListReportData : SummaryReportData, ICaseListReportData
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CaseListReportData" /> class.
        /// </summary>
        /// <param name="caseFilter">The case filter.</param>
        /// <param name="organizationName">Name of the organization.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="totalDatabaseCaseCount">The total database case count.</param>
        /// <param name="selectedCaseCount">The selected case count.</param>
        public CaseListReportData(ICaseFilter caseFilter, string organizationName,
            string databaseName, int totalDatabaseCaseCount, int selectedCaseCount)
            : base(caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCaseCount, 0)
        {
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Entities are kept in insertion order, and Add does not check them for null.
        /// </summary>
        private readonly IList<ICaseListReportEntity> _entities = new List<ICaseListReportEntity>(); 

        /// <summary>
        /// Adds the specified report entity.
        /// </summary>
        /// <param name="reportEntity">The report entity.</param>
        public void Add(ICaseListReportEntity reportEntity)
        {
            _entities.Add(reportEntity);
        }
        #endregion // Methods

        #region Properties

        /// <summary>
        /// Gets the case list report entities.
        /// </summary>
        /// <value>The case list report entities.</value>
        public IEnumerable<ICaseListReportEntity> CaseListReportEntities
        {
            // Returns the live list, so entities added later are visible through earlier
            // references.
            get { return _entities; }
        }

        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <value>The summary.</value>
        public ISummaryReportData Summary
        {
            // The summary is this instance itself. The needs-assistance count passed to the base
            // is always zero for this report.
            get { return this; }
        }

        #endregion // Properties
    }
}
