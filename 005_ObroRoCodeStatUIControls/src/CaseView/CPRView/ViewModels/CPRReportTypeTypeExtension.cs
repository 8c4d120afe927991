using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
    /// <summary>
    /// Static class for extending CPRReportType Enum.
    /// </summary>    
	public static class CPRReportTypeTypeExtension
    {
        /// <summary>
        /// Converts specified cpr report type to its associated localized description.
        /// </summary>
        /// <param name="cprReportType">Type of the cpr report.</param>
        /// <returns></returns>
        public static string ToLocalizedString(this CPRReportType cprReportType)
        {
            // Only these three report types have a localized name.
            switch (cprReportType)
            {
                case CPRReportType.ByMinute:
                    return Resources.LocalizableCaseViewStrings.CPRReportTypeByMinute;
                case CPRReportType.ByPeriod:
                    return Resources.LocalizableCaseViewStrings.CPRReportTypeByPeriod;
                case CPRReportType.TrueCPR:
                     return Resources.LocalizableCaseViewStrings.CPRReportTypeTrueCPRPeroformance;
               default:
                    // Every other value throws, including menu items and views that ask for their
                    // name.
                    throw new System.IndexOutOfRangeException("containerType");
            }
        }
    }
}
