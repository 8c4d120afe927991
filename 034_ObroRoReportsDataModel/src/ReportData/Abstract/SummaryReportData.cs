/*
 * Base for summary reports that holds the case filter, the organization and database names, and
 * three case counts: total in the database, selected, and needing assistance. The protected
 * constructor sets every value once, and they are exposed read-only. Derived reports such as the
 * cardiac MI report add their own tables on top.
 */
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    public abstract class SummaryReportData : ISummaryReportData
    {
        protected SummaryReportData(ICaseFilter caseFilter, string organizationName, string databaseName, int totalDatabaseCaseCount, int selectedCaseCount, int needsAssistanceCaseCount)
        {
            CaseFilter = caseFilter;
            TotalDatabaseCaseCount = totalDatabaseCaseCount;
            SelectedCaseCount = selectedCaseCount;
            NeedsAssistanceCaseCount = needsAssistanceCaseCount;

            OrganizationName = organizationName;
            DatabaseName = databaseName;
        }

        public ICaseFilter CaseFilter { get; private set; }
        public int SelectedCaseCount { get; private set; }
        public int NeedsAssistanceCaseCount { get; private set; }
        public int TotalDatabaseCaseCount { get; private set; }
        public string OrganizationName { get; private set; }
        public string DatabaseName { get; private set; }
    }
}
