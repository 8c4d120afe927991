/*
 * Labels for the test history log, the minor and major fault logs, and the end-of-report marker.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ITestLogReportStrings
    {
        string TestHistoryLogLabel { get; }
        string MinorFaultLogLabel { get; }
        string EndOfReportLabel { get; }
        string MajorFaultLogLabel { get; }
    }
}
