/*
 * Summary header that adds a response count, held as an int, with its label.
 */
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    internal interface IResponseSummaryHeader : ISummaryHeaderBase, IHeader
    {
        string ResponseCountLabel { get; }
        int ResponseCount { get; }
    }
}
