/*
 * Supplies the header texts for the per-incident CPR summary table. It combines the shared CPR
 * headers inherited from CPRSummaryCommonStrings with six incident columns read from
 * LocalizableStrings and exposed through ICPRSummaryIncidentsStrings.
 */
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CodeStat.Reports.Localization.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CPRSummaryIncidentsStrings : CPRSummaryCommonStrings, ICPRSummaryIncidentsStrings
    {
        /// <summary>
        /// Runs after the inherited constructor, so an instance carries both the shared and the
        /// incident headers; being internal, it can be created only within this assembly.
        /// </summary>
        internal CPRSummaryIncidentsStrings()
        {
#pragma warning disable CSE0002 // Use readonly auto-implemented properties
            IncidentIdHdrLabel          = LocalizableStrings.IncidentId;
            CaseStartHdrLabel           = LocalizableStrings.CaseStart;
            CPREditedLabelHdrLabel      = LocalizableStrings.CPREditedHdr;
            LongestPauseHdrLabel        = LocalizableStrings.LongestPauseHdr;
            NumberOfShocksHdrLabel      = LocalizableStrings.NumberOfShocksHdr;
            AnyROSCHdrLabel             = LocalizableStrings.AnyROSCHdr;
#pragma warning restore CSE0002 // Use readonly auto-implemented properties
        }
        public string IncidentIdHdrLabel { get; private set; }
        public string CaseStartHdrLabel { get; private set; }
        public string CPREditedLabelHdrLabel { get; private set; }
        public string LongestPauseHdrLabel { get; private set; }
        public string NumberOfShocksHdrLabel { get; private set; }
        public string AnyROSCHdrLabel { get; private set; }
    }
}
