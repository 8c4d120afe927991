/*
 * Root header contract: every header interface in this namespace extends it, so each one exposes
 * ReportCaption.
 */
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    public interface IHeader
    {
        string ReportCaption { get; }
    }
}
