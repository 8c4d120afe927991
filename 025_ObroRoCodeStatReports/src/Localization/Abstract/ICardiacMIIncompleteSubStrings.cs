/*
 * Labels for a subreport listing MI cases with incomplete data: a caption, a legend, patient and
 * incident ids, and column labels for the MI fields shown.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICardiacMIIncompleteSubStrings
    {
        string PatientIdLabel { get; }
        string IncidentIdLabel { get; }
        string LegendLabel { get; }
        string CaptionLabel { get; }
        string STElevationLabel { get; }
        string AdmittedLabel { get; }
        string EffortsCeasedLabel { get; }
        string ConfirmedMILabel { get; }
        string InterventionLabel { get; }
    }
}
