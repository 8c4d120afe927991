/*
 * Labels for a subreport of cardiac arrest cases with incomplete data: a caption, a legend,
 * patient and incident ids, and one column label for each cardiac arrest field shown.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICardiacArrestIncompleteSubStrings
    {
        string SubreportCaptionLabel { get; }
        string LegendLabel { get; }
        string PatientIdLabel { get; }
        string IncidentIdLabel { get; }
        string ConfirmedArrestLabel { get; }
        string ResuscitationAttemptedLabel { get; }
        string CardiacEtiologyLabel { get; }
        string ArrestWitnessedLabel { get; }
        string InitialRhythmLabel { get; }
        string BystanderCPRLabel { get; }
        string ROSCLabel { get; }
    }
}
