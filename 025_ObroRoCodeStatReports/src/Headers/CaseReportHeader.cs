/*
 * Extends the common case report header with a patient age caption and the patient's age, both
 * read once when the header is built.
 */
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Headers
{
    internal class CaseReportHeader : CaseReportHeaderBase, ICaseReportHeader
    {
        internal CaseReportHeader(string reportCaption, ICaseReportData reportData)
            : base(reportCaption, reportData)
        {
            PatientAgeLabel = LocalizableStrings.PatientAgeLabel;
            // Copied at construction, so later changes to the report data do not reach this
            // header.
            PatientAge = reportData.PatientAge;
        }

        public string PatientAgeLabel { get; private set; }
        public string PatientAge { get; private set; }
    }
}
