/*
 * Adds the age and average labels to the total, distribution and total-cases labels supplied by
 * PatientSummaryCommonStrings.
 */
using LC = ObroRo.CodeStat.Reports.Resources.LocalizableStrings;
using ObroRo.CodeStat.Reports.Localization.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class AgeSummarySubStrings : PatientSummaryCommonStrings, IAgeSummarySubStrings
    {
        /// <summary>
        /// The base constructor runs first, so the three common labels are already set when these
        /// two are assigned.
        /// </summary>
        public AgeSummarySubStrings()
        {
            AgeLabel = LC.Age;
            AverageLabel = LC.Average;
        }
        public string AgeLabel { get; private set; }
        public string AverageLabel { get; private set; }
    }
}
