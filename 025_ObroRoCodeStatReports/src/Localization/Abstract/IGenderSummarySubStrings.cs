/*
 * Labels for a sex distribution summary, with the same set as IRaceSummarySubStrings.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IGenderSummarySubStrings
    {
        string SexLabel { get; }
        string DistributionLabel { get; }
        string TotalCasesLabel { get; }
        string TotalLabel { get; }

    }
}
