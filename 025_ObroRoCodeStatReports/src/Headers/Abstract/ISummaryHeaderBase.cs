/*
 * Fields shared by summary headers. The database name, selection criteria text and the total,
 * selected and needs-assistance case counts each come with a label, and the counts are ints.
 */
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    internal interface ISummaryHeaderBase : IHeader
    {
        string DatabaseName { get; }
        string DatabaseNameLabel { get; }
        string DatabaseCaseCountLabel { get; }
        int DatabaseCaseCount { get; }
        string SelectedCaseCountLabel { get; }
        int SelectedCaseCount { get; }
        string SelectionCriteriaLabel { get; }
        string SelectionCriteriaString { get; }
        string NeedsAssistanceCaseCountLabel { get; }
        int NeedsAssistanceCaseCount { get; }
    }
}
