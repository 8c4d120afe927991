/*
 * Criteria for a CPR summary report, with both settings mutable after construction.
 */
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStatDataAccess.Reporting
{
    public class CPRSummaryCriteria : ICPRSummaryCriteria
    {
        public CPRSummaryCriteria()
        {
            // The defaults include all cases and evaluate CPR summary statistics.
            CaseFilter = CPRSummaryCaseFilter.All;
            StatisticsToEvaluate = StatisticsToEvaluate.CPRSummary;
        }

        public CPRSummaryCaseFilter CaseFilter
        {
            get;
            set;
        }

        public StatisticsToEvaluate StatisticsToEvaluate
        {
            get;
            set;
        }
    }
}
