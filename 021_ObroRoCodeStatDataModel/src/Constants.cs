using System;

namespace ObroRo.CodeStatDataModel
{
    public static class Constants
    {
        // persistent ID values for Core Entities
        public static readonly int EmptyPersistentEntityId = -1;
        
        // runtime ID values for Core Entities
        public static readonly long EmptyRuntimeEntityId = -1;

        // special values used for case waveform
        public static readonly short WaveformSampleValueInvalid = short.MinValue;

        public static readonly int MaxRespondersPerCase = 4;

        /// <summary>
        /// One hour.
        /// </summary>
        public static readonly TimeSpan MaxGapBetweenMergedReports = TimeSpan.FromHours(1);
    }
}
