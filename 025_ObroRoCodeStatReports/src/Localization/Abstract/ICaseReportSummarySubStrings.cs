/*
 * Labels for a case report summary section: totals for analyses, shocks, twelve-leads and time
 * paced, plus notes and comments.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseReportSummarySubStrings : ICaseReportStringsBase
    {
        string TotalAnalysesLabel { get; }
        string TotalShocksLabel { get; }
        string TotalTwelveLeadsLabel { get; }
        string NotesLabel { get; }
        string CommentsLabel { get; }
        string TotalTimePacedLabel { get; }
    }
}
