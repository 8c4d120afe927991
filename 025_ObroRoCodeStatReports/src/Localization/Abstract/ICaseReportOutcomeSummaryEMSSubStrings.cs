/*
 * EMS outcome section labels: the caption, the shared survival labels and an efforts-ceased label.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseReportOutcomeSummaryEMSSubStrings : ICaseReportStringsBase, ICaseReportOutcomeSubStringsBase
    {
        string EffortsCeasedLabel { get; }
    }
}
