/*
 * Holds the total, distribution and total-cases labels that patient summary string sets share. The
 * labels are read from the localized resources when the object is constructed.
 */
using LC = ObroRo.CodeStat.Reports.Resources.LocalizableStrings;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class PatientSummaryCommonStrings
    {
        /// <summary>
        /// The constructor is protected, so only derived string sets such as AgeSummarySubStrings
        /// can create an instance.
        /// </summary>
        protected PatientSummaryCommonStrings()
        {
            TotalLabel = LC.Total;
            DistributionLabel = LC.Distribution;
            TotalCasesLabel = LC.TotalCases;
        }
        public string TotalLabel { get; private set; }
        public string DistributionLabel { get; private set; }
        public string TotalCasesLabel { get; private set; }
    }
}
