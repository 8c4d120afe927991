/*
 * Column labels for a case list table, covering the patient, incident, device, status and notes
 * columns.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseListStrings
    {
        string PatientNameLabel { get; }
        string PatientIdLabel { get; }
        string IncidentIdLabel { get; }
        string CaseStartLabel { get; }
        string DeviceTypeLabel { get; }
        string DeviceIdLabel { get; }
        string StatusLabel { get; }
        string NotesLabel { get; }
    }
}
