/*
 * Summary header that adds statistical-parameter and CPR selection-criteria entries to the shared
 * summary fields, each entry a label with its value.
 */
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    internal interface ICPRSummaryHeader : ISummaryHeaderBase, IHeader
    {
        string StatisticalParametersLabel { get; }
        string StatisticalParameters { get; }
        string CPRSummarySelectionCriteriaLabel { get; }
        string CPRSummarySelectionCriteria { get; }
    }
}
