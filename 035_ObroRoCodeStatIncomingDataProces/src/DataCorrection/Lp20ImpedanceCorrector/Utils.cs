/*
 * Converts a double to a waveform sample. It clamps to the short range, minus whichever bound
 * equals the invalid-sample marker.
 */
using System;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection.Lp20ImpedanceCorrector
{
    internal static class Utils
    {
        private static readonly short SampleMaxValue = (Int16.MaxValue == Constants.WaveformSampleValueInvalid) ? (Int16) 32766 : Int16.MaxValue;  // 0x7fff
        private static readonly short SampleMinValue = (Int16.MinValue == Constants.WaveformSampleValueInvalid) ? (Int16) (-32767) : Int16.MinValue; // 0x8000

        public static short DoubleToShortSample(double d)
        {
            // For example, 40000 becomes SampleMaxValue, and 2.5 rounds to 2 by round-to-even.
            return d > SampleMaxValue ? SampleMaxValue : (d < SampleMinValue ? SampleMinValue : (short) Math.Round(d));
        }
    }
}
