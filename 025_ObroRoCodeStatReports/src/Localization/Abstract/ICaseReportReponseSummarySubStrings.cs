/*
 * Labels for a case report's response summary: call info with date and time, a location label, and
 * the inherited caption.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseReportReponseSummarySubStrings : ICaseReportStringsBase
    {
        string LocaltionInsideFacitilityLabel { get; }
        string CallInfoLabel { get; }
        string DateLabel { get; }
        string TimeLabel { get; }
    }
}
