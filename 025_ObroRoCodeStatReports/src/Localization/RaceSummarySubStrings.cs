using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    /// <summary>
    /// Race strings for Patient Summary report
    /// </summary>
    internal class RaceSummarySubStrings : PatientSummaryCommonStrings, IRaceSummarySubStrings
    {
        #region PatientSummarySubStrings

        /// <summary>
        ///Initializes a new instance of the <see cref="RaceSummarySubStrings"/> class.
        /// </summary>
        public RaceSummarySubStrings()
        {
            // The label is read from resources once, when the object is built. A culture change
            // made later does not affect this instance.
            RaceLabel = LocalizableStrings.Race;
        }
        #endregion

        #region IRaceSummarySubStrings

        /// <summary>
        /// Gets the translation of ‘Race:’ column name.
        /// </summary>
        public string RaceLabel { get; private set; }

        #endregion
    }
}
