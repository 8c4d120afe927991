using System;
using ObroRo.CSS.ToolBox.Localization;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Localizer for PatientGender. It delegates to PatientGenderExtensions.ToLocalizedString.
    /// </summary>
    public sealed class PatientGenderLocalizer : Localizer<PatientGender>
    {
        public override string ToLocalizedString(PatientGender value)
        {
            return value.ToLocalizedString();
        }
    }

    /// <summary>
    /// Extension methods for the PatientGender enum type.
    /// </summary>
    public static class PatientGenderExtensions
    {
        /// <summary>
        /// Gets the localized string of the specified gender. 
        /// </summary>
        /// <param name="gender">the gender to get the localized string for.</param>
        /// <returns></returns>
        public static string ToLocalizedString(this PatientGender gender)
        {
            switch (gender)
            {
                case PatientGender.Female:
                    return LocalizableStrings.GenderFemale;

                case PatientGender.Male:
                    return LocalizableStrings.GenderMale;

                case PatientGender.Unspecified:
                    return LocalizableStrings.GenderUnspecified;

                case PatientGender.Unknown:
                    return LocalizableStrings.GenderUnknown;

                // Any value outside the four named members, such as an integer cast to
                // PatientGender, throws instead of getting a default label.
                default:
                    throw new ArgumentException("gender");
            }
        }
    }
}
