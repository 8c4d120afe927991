/*
 * Extension methods that translate the blood pressure, end-tidal CO2 and depth unit enums into the
 * single Units enum of the viewer configuration. Each overload lists its supported members
 * explicitly and throws ArgumentOutOfRangeException for anything else, so a member added to a
 * source enum needs its own case here.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using System;

namespace ObroRo.CodeStat.UI.Controls
{
    public static class EnumConverter
    {
        /// <summary>
        /// The overload is chosen by the receiver's enum type, so one method name serves all three
        /// unit enums.
        /// </summary>
        public static Units ToViewerConfigUnits(this BP_UNITS units)
        {
            switch (units)
            {
                case BP_UNITS.BP_UNITS_MMHG:
                    return Units.UNITS_MMHG;
                case BP_UNITS.BP_UNITS_KPA:
                    return Units.UNITS_KPA;
                default:
                    throw new ArgumentOutOfRangeException("units");
            }
        }

        public static Units ToViewerConfigUnits(this ETCO2_UNITS units)
        {
            switch (units)
            {
                case ETCO2_UNITS.ETCO2_UNITS_MMHG:
                    return Units.UNITS_MMHG;
                case ETCO2_UNITS.ETCO2_UNITS_KPA:
                    return Units.UNITS_KPA;
                // Only the CO2 units include a percent option, which has no counterpart in the
                // other two enums.
                case ETCO2_UNITS.ETCO2_UNITS_PERCENT:
                    return Units.UNITS_PERCENT;
                default:
                    throw new ArgumentOutOfRangeException("units");
            }
        }

        public static Units ToViewerConfigUnits(this DEPTH_UNITS units)
        {
            switch (units)
            {
                case DEPTH_UNITS.DEPTH_UNITS_CM:
                    return Units.UNITS_MM;
                case DEPTH_UNITS.DEPTH_UNITS_IN:
                    return Units.UNITS_IN;
                default:
                    // An undefined value, such as an integer cast to DEPTH_UNITS, throws instead
                    // of receiving a default unit.
                    throw new ArgumentOutOfRangeException("units");
            }
        }
    }
}
