namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using System;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Resources;

    /// <summary>
    /// Enumeration extensions for CaseStatus.
    /// </summary>
    public static class CaseStatusExtensions
    {
        /// <summary>
        /// Converts a case status into its corresponding localized string.
        /// </summary>
        /// <param name="status">Case status to translate.</param>
        /// <param name="needsAssistance">Whether to include the "Needs assistance" text in the returned string.</param>
        /// <returns>Localized string for the case status.</returns>
        public static string ToLocalizedString(this CaseStatus status, bool needsAssistance)
        {
            // The base text is resolved first, so an unknown status throws whether or not
            // needsAssistance is set.
            string statusOnlyString = GetStatusOnlyString(status);

            if (!needsAssistance)
            {
                return statusOnlyString;
            }

            // The status text is passed as the only format argument.
            return string.Format(LocalizableStrings.CaseStatusNeedsAssistanceFormatString, statusOnlyString);
        }

        /// <summary>
        /// Converts a case status into its corresponding localized string.
        /// </summary>
        /// <param name="status">Case status to translate.</param>
        /// <returns>Localized string for the case status.</returns>
        private static string GetStatusOnlyString(CaseStatus status)
        {
            switch (status)
            {
                case CaseStatus.Unspecified:
                    return LocalizableStrings.CaseStatusUnspecified;

                case CaseStatus.New:
                    return LocalizableStrings.CaseStatusNew;

                case CaseStatus.Updated:
                    return LocalizableStrings.CaseStatusUpdated;

                case CaseStatus.Completed:
                    return LocalizableStrings.CaseStatusComplete;

                default:
                    // Any value without a case, including undefined numeric values, throws
                    // ArgumentOutOfRangeException instead of returning text. A new CaseStatus
                    // member needs a case here.
                    throw new ArgumentOutOfRangeException("status");                    
            }
        }
    }
}
