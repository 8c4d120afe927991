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
        /// UnknownType has no counterpart and throws InvalidCastException.
        /// </summary>
        public static CprEventType GetMappedValue(CprAnalysis.CprEventType value)
        {
            if (value == CprAnalysis.CprEventType.UnknownType)
                throw new InvalidCastException();
            return (CprEventType)value;
        }

        /// <summary>
        /// Same rule for value types: the numbers must match, and UnknownValueType throws
        /// InvalidCastException.
        /// </summary>
        public static CprEventValue GetMappedValue(CprAnalysis.CprEventValue value)
        {
            if (value == CprAnalysis.CprEventValue.UnknownValueType)
                throw new InvalidCastException();
            return (CprEventValue)value;
        }

    }
}
