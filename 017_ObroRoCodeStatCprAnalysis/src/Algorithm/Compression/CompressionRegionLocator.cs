/*
 * Marks each region in the list as holding compressions by writing its HasCompressions flag. A
 * region qualifies when its pattern length is close to a neighbour's and its RmsSignal is above a
 * floor. Regions are compared in list order, and the passed objects are changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    internal class CompressionRegionLocator
    {
        /// <summary>
        /// Find regions that have compression pattern lengths that vary by no more than 15% of those surrounding it.
        /// </summary>
        public void FindRegions(IEnumerable<RegionDataInfo> regionDataList)
        {
            var count = regionDataList.Count();
            if (count < 1)
            {
                return;
            }

            for (var i = 0; i < count; i++)
            {
                var regionData = regionDataList.ElementAt(i);
                var previous = i == 0 ? null : regionDataList.ElementAt(i - 1);
                var next = i == count - 1 ? null : regionDataList.ElementAt(i + 1);

                // Each delta is the neighbour's length relative to this region's, minus one. For
                // example, previous 110 against current 100 gives 0.1, which is under 0.15 and
                // passes. A missing neighbour gives 0, so the first and last regions, or a lone
                // region, always pass the length test and depend only on RMS.
                var deltaPrevious = previous == null ? 0 : ((double)previous.PatternLength / regionData.PatternLength) - 1;
                var deltaNext     = next == null ? 0 : ((double)next.PatternLength / regionData.PatternLength) - 1;

                regionData.HasCompressions = (Math.Abs(deltaPrevious) < PercentChangeThreshold || Math.Abs(deltaNext) < PercentChangeThreshold) && regionData.RmsSignal > MinimumRmsThreshold;
            }
        }


        /// <summary>
        /// A fraction of the current region's pattern length; the RMS floor below is in signal
        /// units.
        /// </summary>
        private const double PercentChangeThreshold = 0.15;
        private const double MinimumRmsThreshold = 73.17;

    }
}
