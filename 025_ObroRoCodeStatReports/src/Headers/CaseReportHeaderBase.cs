/*
 * Builds the shared header block of a case report. The caption goes to the Header base, and each
 * identifier shown in the header is paired with a localized label. Values are copied from the
 * ICaseReportData once in the constructor. The private setters keep them fixed afterwards, so a
 * header shows the data as it was when the header was built.
 */
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Headers.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Headers
{
  /// <summary>
  /// Represents base for Case Report Header
  /// </summary>
  internal class CaseReportHeaderBase : Header, ICaseReportHeaderBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CaseReportHeaderBase"/> class.
    /// </summary>
    /// <param name="reportCaption">The report caption.</param>
    /// <param name="caseReportSummary">The case report summary.</param>
    internal CaseReportHeaderBase(string reportCaption, ICaseReportData caseReportSummary) : base(reportCaption)
    {
      // Each field label gets a colon appended to the localized text, so a resource value such as
      // "Incident ID" is shown as "Incident ID:".
      IncidentIdLabel = LocalizableStrings.IncidentId + ":";
      IncidentId = caseReportSummary.IncidentId;

      PatientIdLabel = LocalizableStrings.PatientId + ":";
      PatientId = caseReportSummary.PatientId;

      PatientNameLabel = LocalizableStrings.PatientName + ":";
      PatientName = caseReportSummary.PatientName;

      // The notice text is always assigned and gets no colon. Whether it is shown depends only on
      // IsTimeAdjustmentLabelVisible, which is copied from the data's IsTimeAdjustmentUsed flag.
      TimeAdjustmentLabel = LocalizableStrings.TimesHaveBeenAdjusted;
      IsTimeAdjustmentLabelVisible = caseReportSummary.IsTimeAdjustmentUsed;
    }

    #region ICaseReportHeaderBase implementation

    public string IncidentIdLabel { get; private set; }

    public string PatientIdLabel { get; private set; }

    public string PatientNameLabel { get; private set; }

    public string IncidentId { get; private set; }

    public string PatientId { get; private set; }

    public string PatientName { get; private set; }

    public string TimeAdjustmentLabel { get; private set; }

    public bool IsTimeAdjustmentLabelVisible { get; private set; }

    #endregion
  }
}
