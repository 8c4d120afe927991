/*
 * Maps each of the three listed initial rhythm values to its localized text from the resource
 * strings. Any other value, including one cast from an undefined number, throws
 * ArgumentOutOfRangeException.
 */
using System;
using ObroRo.ReportsDataModel.Resources;

namespace ObroRo.ReportsDataModel.Enumerations
{
    public static class InitialRhythmTypeExtension
    {
        #region Static members

        public static String ToLocalizedString(this InitialRhythmType initialRhythmType)
        {
            switch (initialRhythmType)
            {
                case InitialRhythmType.VF:
                    return LocalizableStrings.InitialRhythmVF;
                case InitialRhythmType.VT:
                    return LocalizableStrings.InitialRhythmVT;
                case InitialRhythmType.VFVT:
                    return LocalizableStrings.InitialRhythmVFVT;
                default:
                    // A new enum member needs its own case here, or calling this method on it
                    // throws.
                    throw new ArgumentOutOfRangeException("initialRhythmType");
            }
        }

        #endregion
    }
}
