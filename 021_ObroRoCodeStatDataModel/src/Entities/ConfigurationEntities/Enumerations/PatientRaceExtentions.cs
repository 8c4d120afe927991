/*
 * Turns a PatientRace value into display text. Six race values (Unspecified, Caucasian, African
 * American, Asian, American or Alaskan Native and Hispanic) map to a matching non-removable
 * selection item and return that item's localized text. Every other value falls back to the string
 * the caller passes in.
 */
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    /// <summary>
    /// Converts the ePCR patient race enum of T1 do llocalized string to be displayed in codestat
    /// </summary>
    public static class PatientRaceExtentions
    {
        /// <summary>
        /// Converts to localized string.
        /// </summary>
        /// <param name="patientRace">The patient race.</param>
        /// <param name="pdoRaceString">The PDO race string.</param>
        /// <returns></returns>
        public static String ToLocalizedString(this PatientRace patientRace, String pdoRaceString)
        {
            switch (patientRace)
            {
                // Each case goes through NonRemovableSelectionItemIdExtensions.ToLocalizedString,
                // so these races are shown with the same text as the matching selection-list
                // items.
                case PatientRace.Unspecified:
                    return NonRemovableSelectionItemIdExtensions.ToLocalizedString(NonRemovableSelectionItemId.RaceUnspecified);
                case PatientRace.Caucasian:
                    return NonRemovableSelectionItemIdExtensions.ToLocalizedString(NonRemovableSelectionItemId.RaceCaucasian);
                case PatientRace.African_American:
                    return NonRemovableSelectionItemIdExtensions.ToLocalizedString(NonRemovableSelectionItemId.RaceAfricanAmerican);
                case PatientRace.Asian:
                    return NonRemovableSelectionItemIdExtensions.ToLocalizedString(NonRemovableSelectionItemId.RaceAsian);
                case PatientRace.American_Or_Alaskan_Native:
                    return NonRemovableSelectionItemIdExtensions.ToLocalizedString(NonRemovableSelectionItemId.RaceAmericanOrAlaskanNative);
                case PatientRace.Hispanic:
                    return NonRemovableSelectionItemIdExtensions.ToLocalizedString(NonRemovableSelectionItemId.RaceHispanic);
                // Any race without a case above, including anything that would match RaceOther,
                // returns pdoRaceString unchanged, with no null check.
                default:
                    return pdoRaceString;
            }
        }       
    }
}
