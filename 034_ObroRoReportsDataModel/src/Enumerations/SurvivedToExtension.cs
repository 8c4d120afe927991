using System;
using ObroRo.ReportsDataModel.Resources;

namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// Localization Extensions for the <see cref="SurvivedTo"/> enumaration
    /// </summary>
    public static class SurvivedToExtension
    {
        /// <summary>
        /// Uses the LocalizableStrings.resx file to return the localized string for the specified <see cref="SurvivedTo"/> value
        /// </summary>
        /// <returns>A string</returns>
        public static string ToLocalizedString(this SurvivedTo survivedTo)
        {
            // Unlisted values throw here, while GetOutcome in the survival report treats them like
            // OneYear.
            switch (survivedTo)
            {
                case SurvivedTo.ArriveDestination:
                    return LocalizableStrings.SurvivedToArriveDestination;
                case SurvivedTo.Admitted:
                    return LocalizableStrings.SurvivedToAdmitted;
                case SurvivedTo.DischargedFromHospital:
                    return LocalizableStrings.SurvivedToDischargedFromHospital;
                case SurvivedTo.OneYear:
                    return LocalizableStrings.SurvivedToOneYear;
                default:
                    throw new ArgumentOutOfRangeException("survivedTo");
            }
        }
    }
}
