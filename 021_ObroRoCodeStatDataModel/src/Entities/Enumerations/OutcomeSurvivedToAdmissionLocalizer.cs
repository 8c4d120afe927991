namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using ObroRo.CodeStatDataModel.Resources;
    using ObroRo.CSS.ToolBox.Localization;

    /// <summary>
    /// A localizer for <see cref="OutcomeSurvivedToAdmission"/>
    /// </summary>
    public sealed class OutcomeSurvivedToAdmissionLocalizer : Localizer<OutcomeSurvivedToAdmission>
    {
        /// <summary>
        /// Localize the specified <see cref="OutcomeSurvivedToAdmission"/> to a localized string.
        /// </summary>
        /// <param name="value">The <see cref="OutcomeSurvivedToAdmission"/> to localize.</param>
        /// <returns>A <see cref="string"/> representation of the specified <see cref="OutcomeSurvivedToAdmission"/> value.</returns>
        public override string ToLocalizedString(OutcomeSurvivedToAdmission value)
        {
            // Uses the extension defined in this file, so the localizer and direct callers of the
            // extension return the same text.
            return value.ToLocalizedString();
        }
    }

    /// <summary>
    /// Helper extension methods for English localization of OutcomeSurvivedToAdmission.
    /// </summary>
    public static class OutcomeSurvivedToAdmissionExtensions
    {
        /// <summary>
        /// Convert a <see cref="OutcomeSurvivedToAdmission"/> to a localized <see cref="string"/>.
        /// </summary>
        /// <param name="survivedToAdmission">The <see cref="OutcomeSurvivedToAdmission"/> to get an <see cref="string"/> for.</param>
        /// <returns>A <see cref="string"/> value.</returns>
        public static string ToLocalizedString(this OutcomeSurvivedToAdmission survivedToAdmission)
        {
            switch (survivedToAdmission)
            {
                // The first four members share generic list-item strings; only TransportedToICU
                // has a string specific to this outcome.
                case OutcomeSurvivedToAdmission.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;

                case OutcomeSurvivedToAdmission.Yes:
                    return LocalizableStrings.ListItemYes;

                case OutcomeSurvivedToAdmission.No:
                    return LocalizableStrings.ListItemNo;

                case OutcomeSurvivedToAdmission.Unknown:
                    return LocalizableStrings.ListItemUnknown;

                case OutcomeSurvivedToAdmission.TransportedToICU:
                    return LocalizableStrings.OutcomeSurvivedToAdmissionTransportedToICU;

                // Any value other than the five listed members, such as an integer cast to the
                // enum, throws rather than returning text. Adding an enum member requires a case
                // here.
                default:
                    throw new System.ArgumentException("survivedToAdmission");
            }
        }
    }
}
