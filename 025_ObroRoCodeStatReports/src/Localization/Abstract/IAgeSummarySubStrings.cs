/*
 * Text labels for an age summary: the age caption, totals, average and distribution.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface IAgeSummarySubStrings
    {
        string AgeLabel { get; }
        string TotalLabel { get; }
        string AverageLabel { get; }
        string DistributionLabel { get; }
        string TotalCasesLabel { get; }
    }
}
