namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using System;
    using ObroRo.CodeStatDataModel.Resources;

    /// <summary>
    /// A localizer for <see cref="OutcomeSurvivedToED"/>.
    /// </summary>
    public sealed class OutcomeSurvivedToEDLocalizer : ObroRo.CSS.ToolBox.Localization.Localizer<OutcomeSurvivedToED>
    {
        /// <summary>
        /// Converts a value into its localized string representation.
        /// </summary>
        /// <param name="value">Specifies a value to convert.</param>
        /// <returns>The localized string representation.</returns>
        public override string ToLocalizedString(OutcomeSurvivedToED value)
        {
            // Passing No for admission makes the ED value display on its own. With Yes, every ED
            // value would read as plain No.
            return value.ToLocalizedString(OutcomeSurvivedToAdmission.No);
        }
    }

    /// <summary>
    /// A static class that adds extension methods to the <see cref="OutcomeSurvivedToED"/> type.
    /// </summary>
    public static class OutcomeSurvivedToEDExtensions
    {
        /// <summary>
        /// Converts the specified ED survival status and admission status to its natural string representation.
        /// </summary>
        /// <param name="survivedToED">The source ED survival status.</param>
        /// <param name="survivedToAdmission">The admission status.</param>
        /// <returns>The localized string representation.</returns>
        public static string ToLocalizedString(this OutcomeSurvivedToED survivedToED, OutcomeSurvivedToAdmission survivedToAdmission)
        {
            // Admission is checked first because a Yes there overrides the ED value entirely.
            switch (survivedToAdmission)
            {
                case OutcomeSurvivedToAdmission.Yes:
                    {
                        // 'Survived To ED' must be 'No' when 'Survived To Admission' is 'Yes'.
                        return LocalizableStrings.ListItemNo;
                    }

                case OutcomeSurvivedToAdmission.No:
                    break;

                // An admission value other than Yes or No yields an empty string rather than an
                // exception, unlike an unknown ED value below.
                default:
                    {
                        return string.Empty;
                    }
            }

            // ED texts come from their own SurvivedToED resources, not from the generic ListItem
            // strings used above.
            switch (survivedToED)
            {
                case OutcomeSurvivedToED.Unspecified:
                    {
                        return LocalizableStrings.SurvivedToEDUnspecified;
                    }

                case OutcomeSurvivedToED.Yes:
                    {
                        return LocalizableStrings.SurvivedToEDYes;
                    }

                case OutcomeSurvivedToED.No:
                    {
                        return LocalizableStrings.SurvivedToEDNo;
                    }

                case OutcomeSurvivedToED.NotTransported:
                    {
                        return LocalizableStrings.SurvivedToEDNotTransported;
                    }

                default:
                    throw new ArgumentException("survivedToED");
            }
        }
    }
}
