/*
 * Supplies the localized section headings for the test log report: the test history log, the minor
 * and major fault logs, and the end-of-report marker. Each is read once in the internal
 * constructor and exposed read-only, with no punctuation added to the resource text.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// TestLogReportStrings.
  /// </summary>
  internal class TestLogReportStrings : ITestLogReportStrings
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TestLogReportStrings"/> class.
    /// </summary>
    internal TestLogReportStrings()
    {
      TestHistoryLogLabel = LocalizableStrings.TestHistoryLog;
      MinorFaultLogLabel = LocalizableStrings.MinorFaultLog;
      EndOfReportLabel = LocalizableStrings.EndOfReport;
      MajorFaultLogLabel = LocalizableStrings.MajorFaultLog;
    }

    public string TestHistoryLogLabel { get; private set; }

    public string MinorFaultLogLabel { get; private set; }

    public string EndOfReportLabel { get; private set; }

    public string MajorFaultLogLabel { get; private set; }
  }
}
