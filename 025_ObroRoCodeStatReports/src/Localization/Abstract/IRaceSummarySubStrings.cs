/*
 * Labels for a race distribution summary with totals, matching IGenderSummarySubStrings except for
 * the category label.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IRaceSummarySubStrings
    {
        string RaceLabel { get; }
        string TotalLabel { get; }
        string DistributionLabel { get; }
        string TotalCasesLabel { get; }

    }
}
