using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Reports.CaseReports
{
  /// <summary>
  /// EventLogReport.
  /// </summary>
  public class EventLogReport : SummaryBase
  {
    #region Private consts
    /// <summary>
    /// EventLogSub resource name.
    /// </summary>
    private const string EventLogSub = "ObroRo.CodeStat.Reports.Templates.EventLogSub.rdlc";

    /// <summary>
    /// TrueCPREventLog resource name.
    /// </summary>
    private const string TrueCPREventLogSub = "ObroRo.CodeStat.Reports.Templates.TrueCPREventLog.rdlc";

    #endregion

    #region private IEventLogReportData _reportData

    /// <summary>
    /// IEventLogReportData.
    /// </summary>
    private readonly IEventLogReportData _reportData;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="EventLogReport"/> class.
    /// </summary>
    /// <param name="reportData">reportData</param>
    public EventLogReport(IEventLogReportData reportData)
      : base(reportData.IsTrueCPROnly ? TrueCPREventLogSub : EventLogSub
        , new CaseReportHeaderBase(LocalizableStrings.EventLogReport, reportData)
        , new ReportFooter(reportData)
        , !reportData.IsTrueCPROnly)
    {
      // Kept for PrepareReportDetails. The constructor arguments above choose the TrueCPR-only
      // template when IsTrueCPROnly is set, and the standard event log template otherwise.
      _reportData = reportData;
    }

    #region PrepareReportDetails override

    /// <summary>
    /// Prepares the report details.
    /// </summary>
    /// <param name="report">The report.</param>
    protected override void PrepareReportDetails(LocalReport report)
    {
      // The data source names must match the dataset names declared in the chosen rdlc template,
      // or Report Viewer cannot bind them.
      report.DataSources.Add(new ReportDataSource("EventLogDataSet", _reportData.Details));
      // Labels are supplied as a one-row dataset so the template can read each label as a field of
      // that single row.
      report.DataSources.Add(new ReportDataSource("Strings", new[] {new EventLogSubStrings()}));
    }
    #endregion
  }
}
