/*
 * Header fields shared by case-level reports: incident id, patient id and patient name as
 * label-value pairs, plus a time-adjustment label with a visibility flag.
 */
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    internal interface ICaseReportHeaderBase : IHeader
    {
        string IncidentIdLabel { get; }
        string PatientIdLabel { get; }
        string PatientNameLabel { get; }
        string IncidentId { get; }
        string PatientId { get; }
        string PatientName { get; }
        string TimeAdjustmentLabel { get; }        
        bool IsTimeAdjustmentLabelVisible { get; }
    }
}
