using System;
using ObroRo.Interop.ECGFilterLib;
using CprAnalysis = ObroRo.Interop.CprAnalysis;

namespace ECGFilterManager.Wrappers
{
    /// <summary>
    /// Maps the CPR analysis enum values to the values of the filter library.
    /// The unknown value cannot be mapped.
    /// </summary>
    internal class CprEventEnumConverter
    {
        /// <summary>
        /// Casts by numeric value, so both CprEventType enums must keep matching underlying values.
        /// CPR_EVENT_NULL_DELETED has no counterpart and throws InvalidCastException.
        /// </summary>
        public static CprEventType GetMappedValue(CprAnalysis.CprEventType value)
        {
            if (value == CprAnalysis.CprEventType.CPR_EVENT_NULL_DELETED)
                throw new InvalidCastException();
            return (CprEventType)value;
        }

        /// <summary>
        /// Same rule for value types: the numbers must match, and CPR_EVENT_VALUE_RESULTS_UNKNOWN throws
        /// InvalidCastException.
        /// </summary>
        public static CprEventValue GetMappedValue(CprAnalysis.CprEventValue value)
        {
            if (value == CprAnalysis.CprEventValue.CPR_EVENT_VALUE_RESULTS_UNKNOWN)
                throw new InvalidCastException();
            return (CprEventValue)value;
        }

    }
}
