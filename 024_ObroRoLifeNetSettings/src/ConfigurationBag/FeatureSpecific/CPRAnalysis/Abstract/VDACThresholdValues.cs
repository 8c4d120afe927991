using System;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    /// <summary>
    /// Valid set of values for threshold used in transthoracic impedance(VDAC)
    /// </summary>
    public enum VDACThresholdValues
    {
        /// <summary>
        /// Representing an 0.5 mmHg threshold
        /// </summary>
        Co2Threshold0MmHg5,

        /// <summary>
        /// Representing a 1.5 mmHg threshold
        /// </summary>
        Co2Threshold1MmHg5,

        /// <summary>
        /// Representing an 2.5 mmHg threshold
        /// </summary>
        Co2Threshold2MmHg5,

        /// <summary>
        /// Representing a 3.5 mmHg threshold
        /// </summary>
        Co2Threshold3MmHg5,

        /// <summary>
        /// Representing a 4.5 mmHg threshold
        /// </summary>
        Co2Threshold4MmHg5,

        /// <summary>
        /// Representing a 5.5 mmHg threshold
        /// </summary>
        Co2Threshold5MmHg5,

        /// <summary>
        /// Representing a 6.5 mmHg threshold
        /// </summary>
        Co2Threshold6MmHg5,

        /// <summary>
        /// Representing a 7.5 mmHg threshold
        /// </summary>
        Co2Threshold7MmHg5,

        /// <summary>
        /// Representing a 8.5 mmHg threshold
        /// </summary>
        Co2Threshold8MmHg5,

        /// <summary>
        /// Representing a 9.5 mmHg threshold
        /// </summary>
        Co2Threshold9MmHg5,

        /// <summary>
        /// Representing a 10.5 mmHg threshold
        /// </summary>
        Co2Threshold10MmHg5
    }

    /// <summary>
    /// Extension methods associated with <see cref="VDACThresholdValues"/>
    /// </summary>
    public static class VDACThresholdValuesExtension
    {
        /// <summary>
        /// Returns the valid set of values for thresholds used in transthoracic impedance(VDAC) in millimeter of mercury (mmHg)
        /// </summary>
        /// <param name="thresholdValue">number that represents .5 mmHg of threshold starting from .5 to 10.5 mmHg</param>
        /// <returns>valid set of threshold values in mmHg for transthoracic impedance (VDAC)</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"/>
        public static double ToValueInMmHg(this VDACThresholdValues thresholdValue)
        {
            // The members run 0 to 10 in steps of 1 mmHg, not 0.5. Member n gives n + 0.5 mmHg, so
            // Co2Threshold3MmHg5 (3) gives 3.5. Conversion goes by member name, so reordering the
            // members changes their numbers but not their results.
            switch (thresholdValue)
            {
                case VDACThresholdValues.Co2Threshold0MmHg5:
                    return 0.5;
                case VDACThresholdValues.Co2Threshold1MmHg5:
                    return 1.5;
                case VDACThresholdValues.Co2Threshold2MmHg5:
                    return 2.5;
                case VDACThresholdValues.Co2Threshold3MmHg5:
                    return 3.5;
                case VDACThresholdValues.Co2Threshold4MmHg5:
                    return 4.5;
                case VDACThresholdValues.Co2Threshold5MmHg5:
                    return 5.5;
                case VDACThresholdValues.Co2Threshold6MmHg5:
                    return 6.5;
                case VDACThresholdValues.Co2Threshold7MmHg5:
                    return 7.5;
                case VDACThresholdValues.Co2Threshold8MmHg5:
                    return 8.5;
                case VDACThresholdValues.Co2Threshold9MmHg5:
                    return 9.5;
                case VDACThresholdValues.Co2Threshold10MmHg5:
                    return 10.5;
                default:
                    // Reached only by an integer cast to this enum outside 0 to 10.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
