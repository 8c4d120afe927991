/*
 * Case report header that adds a patient-age label and value pair.
 */
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    internal interface ICaseReportHeader : ICaseReportHeaderBase, IHeader
    {
        string PatientAgeLabel { get; }
        string PatientAge { get; }
    }
}
