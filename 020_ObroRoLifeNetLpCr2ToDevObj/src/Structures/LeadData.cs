using System;
using System.Runtime.InteropServices;

using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;

namespace ObroRo.LifeNetLpCr2ToDevObj.Structures
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct LeadData
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct MagicNumbersData
        {
            public long OverrangeValuePositive;         // indicates that signal is greater than maximum possible value
            public long OverrangeValueNegative;         // indicates that signal is less than minimum possible value
            /// <summary>
            /// Only -32768 is accepted here. WaveformSegment rejects any other value.
            /// </summary>
            public long InvalidValue;                   // indicates that signal is undefined
        }


        // Known attributes
        public Enumerations.LeadsType Lead;
        /// <summary>
        /// In hertz. Every conversion uses this value directly and never reads SampleRateUnits.
        /// </summary>
        public double SampleRate;
        public FrequencyUnits SampleRateUnits;
        public UInt32 AmplitudeValuePerBit;
        public AmplitudeValuePerBitUnits AmplitudeValuePerBitUnits;
        public SampleType SampleType;
        public Endian Endian;
        public double HighPassFrequencyResponse;
        public string HighPassFrequencyResponseUnits;
        public double LowPassFrequencyResponse;
        public string LowPassFrequencyResponseUnits;
        public long ValidRangeLower;
        public long ValidRangeUpper;
        public MagicNumbersData MagicNumbers;

        /// <summary>
        /// == bit per sample / 8
        /// </summary>
        public Int16 SampleSize { get { return 2; } }
    }
}
