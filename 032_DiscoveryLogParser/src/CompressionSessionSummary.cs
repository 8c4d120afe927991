/*
 * Holds the figures DiscoveryLog computes for one run of compressions when it reaches an
 * inactivity-timer start event. DiscoveryLog inserts each instance into its record list right
 * after that event, and the CSV export writes the public fields as columns.
 */
using System;

namespace Discovery.LogParser
{
    public class CompressionSessionSummary
    {
        /// <summary>
        /// Always set here, unlike parsed records, which take their type from the raw byte.
        /// </summary>
        public readonly LogRecordType RecordType = LogRecordType.CompressionSessionSummary;
        /// <summary>
        /// Numbered from 0 in the order that sessions close within one log.
        /// </summary>
        public readonly UInt32 SessionId;
        public readonly Int16 CompressionDepthMin;
        public readonly Int16 CompressionDepthMax;
        public readonly Int16 CompressionDepthAve;
        public readonly Double CompressionRate;
        public readonly Int16 ChestHeightHMethod;
        public readonly Int16 ChestHeightXDimension;
        public readonly UInt32 CompressionCount;
        public readonly byte GoodRecoilsPercent;
        /// <summary>
        /// A running total: the lifetime count from before this log, plus every session up to and
        /// including this one.
        /// </summary>
        public readonly UInt32 LifetimeCompressions;

        internal CompressionSessionSummary(UInt32 sessionId, Int16 compressionDepthMin,
            Int16 compressionDepthMax, Int16 compressionDepthAve, Double compressionRate,
            Int16 chestHeightHMethod, Int16 chestHeightXDimension, UInt32 compressionCount,
            byte goodRecoilsPercent, UInt32 lifetimeCompressions)
        {
            SessionId = sessionId;
            CompressionDepthMin = compressionDepthMin;
            CompressionDepthMax = compressionDepthMax;
            CompressionDepthAve = compressionDepthAve;
            CompressionRate = compressionRate;
            ChestHeightHMethod = chestHeightHMethod;
            ChestHeightXDimension = chestHeightXDimension;
            CompressionCount = compressionCount;
            GoodRecoilsPercent = goodRecoilsPercent;
            LifetimeCompressions = lifetimeCompressions;
        }
    }
}
