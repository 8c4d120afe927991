using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.Reports.Localization
{
    /// <summary>
    /// Outcome Summary EMS strings
    /// </summary>
    internal class CaseReportOutcomeSummaryEMSSubStrings : CaseReportOutcomeSubStringsBase, ICaseReportOutcomeSummaryEMSSubStrings
    {
        #region OutcomeSummarySubStrings

        /// <summary>
        /// Initializes a new instance of the <see cref="CaseReportOutcomeSummaryEMSSubStrings"/> class.
        /// </summary>
        public CaseReportOutcomeSummaryEMSSubStrings() : base(CaseStorageType.EMS)
        {
            // The storage type is always EMS here. CaseReport uses this class only for
            // EMS cases and adds this one label to the base strings.
            EffortsCeasedLabel = LocalizableStrings.EffortsCeased;
        }

        /// <summary>
        /// Gets the translation of 'The patients' efforts were ceased because' column name.
        /// </summary>
        public string EffortsCeasedLabel { get; private set; }

        #endregion
    }
}
