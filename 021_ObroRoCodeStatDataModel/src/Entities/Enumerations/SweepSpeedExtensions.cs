/*
 * Converts sweep speeds, stored as millimetres per hour, to display strings, and converts
 * millimetres per second back to a sweep speed.
 */
using System;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class SweepSpeedExtensions
    {
        #region Public API
        public static string ToLocalizedString(this SweepSpeed sweepSpeed)
        {
            // sweep speed is stored in mm per hour.
            int sweepSpeedValue = (int)sweepSpeed;

            // Picks the largest unit whose value is at least 5, because 18000 mm/h is 5 mm/s and
            // 300 mm/h is 5 mm/min. For example, 90000 gives 25 mm/s, 1500 gives 25 mm/min, and
            // 250 stays 250 mm/h.
            if (sweepSpeedValue >= 18000)
            {
                return String.Format(LocalizableStrings.SweepSpeedMillimetersPerSecondFormatString, sweepSpeedValue / 3600.0);
            }
            else if (sweepSpeedValue >= 300)
            {
                return String.Format(LocalizableStrings.SweepSpeedMillimetersPerMinuteFormatString, sweepSpeedValue / 60.0);
            }
            else
            {
                return String.Format(LocalizableStrings.SweepSpeedMillimetersPerHourFormatString, sweepSpeedValue);
            }
        }

        public static SweepSpeed MmPerSecToSweepSpeed(this double mmPerSec)
        {
            double speed = mmPerSec * 3600;
            // Rounds half away from zero before the cast. For example, 25 mm/s gives 90000. The
            // result need not match a named SweepSpeed member.
            return (SweepSpeed)(int)(Math.Round(speed, MidpointRounding.AwayFromZero));
        }
        #endregion
    }
}
