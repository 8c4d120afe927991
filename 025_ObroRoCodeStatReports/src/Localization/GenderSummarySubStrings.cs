using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    /// <summary>
    /// Gender strings for Patient Summary report
    /// </summary>
    internal class GenderSummarySubStrings : PatientSummaryCommonStrings, IGenderSummarySubStrings
    {
        #region PatientSummarySubStrings

        /// <summary>
        /// Initializes a new instance of the <see cref="GenderSummarySubStrings"/> class.
        /// </summary>
        public GenderSummarySubStrings()
        {
            // The label is read from resources once, when the object is built. A culture change
            // made later does not affect this instance.
            SexLabel = LocalizableStrings.Sex;
        }

        #endregion

        #region IGenderSummarySubStrings

        /// <summary>
        /// Gets the translation for the title (label) of the sex field.
        /// </summary>
        public string SexLabel { get; private set; }

        #endregion
    }
}
