/*
 * Holds the resolved captions for the response summary of a case report. The response caption is
 * handed to CaseReportStringsBase, and this class keeps the location, call information, date and
 * time labels.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    /// <summary>
    /// Wiore class for resolved localizable stings corresponding to CaseReportResponseSummarySubReport.
    /// </summary>
    internal class CaseReportResponseSummarySubStrings : CaseReportStringsBase, ICaseReportReponseSummarySubStrings
    {
        /// <summary>
        /// Every label, including the one passed to the base, is read from the resources when the
        /// constructor runs and stays fixed afterwards.
        /// </summary>
        public CaseReportResponseSummarySubStrings()
            : base(LocalizableStrings.ResponseLabel)
        {
            LocaltionInsideFacitilityLabel = LocalizableStrings.InsideFacilityLabel;
            CallInfoLabel = LocalizableStrings.CallInfoLabel;
            DateLabel = LocalizableStrings.CallDateLabel;
            TimeLabel = LocalizableStrings.CallTimeLabel;
        }

        public string LocaltionInsideFacitilityLabel { get; private set; }

        public string CallInfoLabel { get; private set; }

        public string DateLabel { get; private set; }

        public string TimeLabel { get; private set; }
    }
}
