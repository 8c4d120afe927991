using System;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    /// <summary>
    /// Valid set of values for pause duration used in transthoracic impedance(VDAC)
    /// </summary>
    public enum VDACRefractoryPeriodValues
    {
        /// <summary>
        /// Representing a 0.5 second pause duration
        /// </summary>
        RefractoryPeriod0Sec5,

        /// <summary>
        /// Representing a 1 second pause duration
        /// </summary>
        RefractoryPeriod1Sec,

        /// <summary>
        /// Representing a 1.5 second pause duration
        /// </summary>
        RefractoryPeriod1Sec5,

        /// <summary>
        /// Representing a 2 second pause duration
        /// </summary>
        RefractoryPeriod2Sec
    }

    /// <summary>
    /// Extension methods associated with <see cref="VDACRefractoryPeriodValues"/>
    /// </summary>
    public static class VDACRefractoryPeriodValuesExtension
    {
        /// <summary>
        /// Returns the valid set of values for pause duration used in transthoracic impedance(VDAC) in seconds
        /// </summary>
        /// <param name="thresholdValue">number that represents .5 seconds of pause duration starting from .5 to 2 seconds</param>
        /// <returns>pause duration in seconds for transthoracic impedance (VDAC)</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"/>
        public static double ToValueInSec(this VDACRefractoryPeriodValues thresholdValue)
        {
            // Conversion goes by member name, so reordering the members keeps the results right.
            // It does change their implicit numbers, 0 to 3. Member n gives 0.5 + 0.5n seconds, so
            // RefractoryPeriod1Sec5 (2) gives 1.5.
            switch (thresholdValue)
            {
                case VDACRefractoryPeriodValues.RefractoryPeriod0Sec5:
                    return 0.5;
                case VDACRefractoryPeriodValues.RefractoryPeriod1Sec:
                    return 1;
                case VDACRefractoryPeriodValues.RefractoryPeriod1Sec5:
                    return 1.5;
                case VDACRefractoryPeriodValues.RefractoryPeriod2Sec:
                    return 2;
                default:
                    // Reached only by an integer cast to this enum outside 0 to 3.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
