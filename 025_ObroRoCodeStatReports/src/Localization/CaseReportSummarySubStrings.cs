/*
 * Holds the localized labels for the case summary section of a case report, and passes the
 * CaseSummary text to the CaseReportStringsBase constructor. Each label is read from the resources
 * once in the internal constructor and then stays fixed. The values therefore reflect the
 * resources as they were read when the object was built.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// Represents case report summary sub strings.
  /// </summary>
  internal class CaseReportSummarySubStrings : CaseReportStringsBase, ICaseReportSummarySubStrings
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CaseReportSummarySubStrings"/> class.
    /// </summary>
    internal CaseReportSummarySubStrings() : base(LocalizableStrings.CaseSummary)
    {
      TotalAnalysesLabel = LocalizableStrings.TotalAnalysesLabel;
      TotalShocksLabel = LocalizableStrings.TotalShocksLabel;
      TotalTwelveLeadsLabel = LocalizableStrings.TotalTwelveLeadsLabel;
      TotalTimePacedLabel = LocalizableStrings.TotalTimePacedLabel;
      // Only the notes label gets a colon appended here. The other labels are used exactly as the
      // resources provide them.
      NotesLabel = LocalizableStrings.Notes + ":";
      CommentsLabel = LocalizableStrings.CommentsLabel;
    }
    #endregion

    #region public read-only properties

    public string TotalAnalysesLabel { get; private set; }

    public string TotalShocksLabel { get; private set; }

    public string TotalTwelveLeadsLabel { get; private set; }

    public string NotesLabel { get; private set; }

    public string CommentsLabel { get; private set; }

    public string TotalTimePacedLabel { get; private set; }

    #endregion
  }
}
