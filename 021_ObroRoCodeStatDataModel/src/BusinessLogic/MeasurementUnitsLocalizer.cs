using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Set of extension methods converting measurement units to localized strings.
    /// </summary>
    public static class MeasurementUnitsLocalizer
    {
        /// <summary>
        /// Converts the specified temperature units to a localized string.
        /// </summary>
        /// <param name="units">The temperature units.</param>
        /// <returns>
        /// The localized name of the units.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">units</exception>
        public static string ToLocalizedString (this TEMPERATURE_UNITS units)
        {
            // Unlisted values throw rather than returning a raw enum name. A member added to the
            // interop enum needs a case here.
            switch (units)
            {
                case TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC:
                return LocalizableStrings.MeasurementUnitsDegC;

                case TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGF:
                return LocalizableStrings.MeasurementUnitsDegF;

                default:
                throw new ArgumentOutOfRangeException ("units");
            }
        }

        /// <summary>
        /// Converts the specified blood pressure units to a localized string.
        /// </summary>
        /// <param name="units">The blood pressure units.</param>
        /// <returns>
        /// The localized name of the units.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">units</exception>
        public static string ToLocalizedString (this BP_UNITS units)
        {
            switch (units)
            {
                // The blood pressure and EtCO2 overloads return the same mmHg and kPa resources,
                // so editing either string changes both displays.
                case BP_UNITS.BP_UNITS_MMHG:
                return LocalizableStrings.MeasurementUnitsMmHg;

                case BP_UNITS.BP_UNITS_KPA:
                return LocalizableStrings.MeasurementUnitsKPa;

                default:
                throw new ArgumentOutOfRangeException ("units");
            }
        }

        /// <summary>
        /// Converts the specified EtCO2 units to a localized string.
        /// </summary>
        /// <param name="units">The EtCO2 units.</param>
        /// <returns>
        /// The localized name of the units.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">units</exception>
        public static string ToLocalizedString (this ETCO2_UNITS units)
        {
            // EtCO2 has one more unit than blood pressure. Values outside these three throw.
            switch (units)
            {
                case ETCO2_UNITS.ETCO2_UNITS_MMHG:
                return LocalizableStrings.MeasurementUnitsMmHg;

                case ETCO2_UNITS.ETCO2_UNITS_KPA:
                return LocalizableStrings.MeasurementUnitsKPa;

                // Percent exists only for EtCO2, so MeasurementUnitsPercents has no other user in
                // this class.
                case ETCO2_UNITS.ETCO2_UNITS_PERCENT:
                return LocalizableStrings.MeasurementUnitsPercents;

                default:
                throw new ArgumentOutOfRangeException ("units");
            }
        }
    }
}
