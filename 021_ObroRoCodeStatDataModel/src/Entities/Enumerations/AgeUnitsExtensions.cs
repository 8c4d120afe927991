/*
 * Maps an AgeUnits value to its localized display text from the resource strings, one case per
 * named unit, and throws ArgumentException for anything else.
 */
namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using System;
    using ObroRo.CodeStatDataModel.Resources;

    public static class AgeUnitsExtensions
    {
        public static string ToLocalizedString(this AgeUnits ageUnits)
        {
            switch (ageUnits)
            {
                case AgeUnits.Unspecified:
                    return LocalizableStrings.AgeUnitsUnspecified;

                case AgeUnits.Years:
                    return LocalizableStrings.AgeUnitsYears;

                case AgeUnits.Months:
                    return LocalizableStrings.AgeUnitsMonths;

                case AgeUnits.Weeks:
                    return LocalizableStrings.AgeUnitsWeeks;

                case AgeUnits.Days:
                    return LocalizableStrings.AgeUnitsDays;

                case AgeUnits.Hours:
                    return LocalizableStrings.AgeUnitsHours;

                // Reached by values with no case above, such as an integer cast to AgeUnits that
                // is not a defined member.
                default:
                    throw new ArgumentException("ageUnits");
            }
        }
    }
}
