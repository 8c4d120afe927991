namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using System;
    using ObroRo.CodeStatDataModel.Resources;

    /// <summary>
    /// A localizer for <see cref="OutcomeSurvivedToOneYear"/>.
    /// </summary>
    public sealed class OutcomeSurvivedToOneYearLocalizer : ObroRo.CSS.ToolBox.Localization.Localizer<OutcomeSurvivedToOneYear>
    {
        /// <summary>
        /// Converts a value into its localized string representation.
        /// </summary>
        /// <param name="value">Specifies a value to convert.</param>
        /// <returns>The localized string representation.</returns>
        public override string ToLocalizedString(OutcomeSurvivedToOneYear value)
        {
            // Delegates to the extension method, so a value outside the named constants throws
            // here too.
            return value.ToLocalizedString();
        }
    }

    /// <summary>
    /// A static class that adds extension methods to the <see cref="OutcomeSurvivedToOneYear"/> type.
    /// </summary>
    public static class OutcomeSurvivedToOneYearExtensions
    {
        /// <summary>
        /// Converts the specified 1-year survival status to its natural string representation.
        /// </summary>
        /// <param name="survivedTo1Year">The source 1-year survival status.</param>
        /// <returns>The localized string representation.</returns>
        public static string ToLocalizedString(this OutcomeSurvivedToOneYear survivedTo1Year)
        {
            // Only the four named constants have a text. Any other value, such as an integer cast
            // to the enum, throws ArgumentException instead of showing a blank.
            switch (survivedTo1Year)
            {
                case OutcomeSurvivedToOneYear.Unspecified:
                    return LocalizableStrings.ListItemUnspecified;

                case OutcomeSurvivedToOneYear.Yes:
                    return LocalizableStrings.ListItemYes;

                case OutcomeSurvivedToOneYear.No:
                    return LocalizableStrings.ListItemNo;

                case OutcomeSurvivedToOneYear.Unknown:
                    return LocalizableStrings.ListItemUnknown;

                default:
                    throw new ArgumentException("survivedTo1Year");
            }
        }
    }
}
