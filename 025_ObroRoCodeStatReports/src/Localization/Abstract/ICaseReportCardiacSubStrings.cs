/*
 * Labels for the cardiac section of a case report, with CaptionLabel inherited from
 * ICaseReportStringsBase. The members fall into two groups, each opened by an info label:
 * CardiacInfoLabel with the collapse date and time and the arrest fields, and
 * MyocardInfarctionInfoLabel with the onset and intervention dates and times.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseReportCardiacSubStrings : ICaseReportStringsBase
    {
        string CardiacInfoLabel { get; }
        string DateOfCollapseLabel { get; }
        string TimeOfCollapseLabel { get; }
        string ConfirmedArrestLabel { get; }
        string ResuscitationAttemptedLabel { get; }
        string EtiologyLabel { get; }
        string ByStanderCPRLabel { get; }
        string AnyRoscLabel { get; }
        string MyocardInfarctionInfoLabel { get; }
        string DateOfOnsetLabel { get; }
        string TimeOfOnsetLabel { get; }
        string TreatedAsMILabel { get; }
        string STElevationLabel { get; }
        string ConfirmedMILabel { get; }
        string DateOfInterventionLabel { get; }
        string TimeOfInterventionLabel { get; }
    }
}
