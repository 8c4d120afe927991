using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
    /// <summary>
    /// Configuration of the patient summary report.
    /// </summary>
    internal class PatientSummaryReportConfiguration : IPatientSummaryReportConfiguration
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PatientSummaryReportConfiguration"/> class.
        /// </summary>
        /// <param name="isAgeStatisticsHidden">if set to <c>true</c> the age statistics are hidden.</param>
        /// <param name="isRaceStatisticsHidden">if set to <c>true</c> the race statistics are hidden.</param>
        /// <param name="isGenderStatisticsHidden">if set to <c>true</c> the gender statistics are hidden.</param>
        public PatientSummaryReportConfiguration(bool isAgeStatisticsHidden, bool isRaceStatisticsHidden, bool isGenderStatisticsHidden)
        {
            // The arguments say what is hidden and the properties say what is visible, so each one
            // is negated. Passing false for all three shows every section.
            AgeStatisticsVisible = !isAgeStatisticsHidden;
            RaceStatisticsVisible = !isRaceStatisticsHidden;
            GenderStatisticsVisible = !isGenderStatisticsHidden;
        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the age statistics are visible.
        /// </summary>
        public bool AgeStatisticsVisible { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the race statistics are visible.
        /// </summary>
        public bool RaceStatisticsVisible { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the gender statistics are visible.
        /// </summary>
        public bool GenderStatisticsVisible { get; private set; }
        #endregion // Properties
    }
}
