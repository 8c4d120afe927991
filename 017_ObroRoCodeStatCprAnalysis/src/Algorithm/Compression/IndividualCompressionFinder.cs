/*
 * Turns analysed regions into a sorted list of absolute compression sample indices. Only regions
 * flagged HasCompressions contribute, and only their samples with positive SampleValues. Each
 * candidate is then checked against the raw signal in a window of about a third of a second either
 * side. Candidates whose whole window stays below AmplitudeThreshold are dropped. Finally every
 * index is shifted by positionOffset minus one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    internal class IndividualCompressionFinder
    {
        public IEnumerable<int> GetCompressionPositions(IEnumerable<RegionDataInfo> regionDataList, double[] signal, double sampleRate, int positionOffset = 1)
        {
            var positions = new List<int>();
            
            if (regionDataList.Count() > 0)
            {
                foreach (var regionData in regionDataList)
                {
                    if (regionData.HasCompressions)
                    {
                        var whichPos = regionData.SampleValues.Which(x => x > 0);
                        var data = regionData;
                        // The in-window position is made absolute by adding RegionLocation plus
                        // one. For example, a region at 500 with position 20 gives 521, and the
                        // default positionOffset of 1 leaves it at 521.
                        var compressionPositions = whichPos.Select(index => data.SamplePositions.ElementAt(index) + data.RegionLocation + 1);
                        positions.AddRange(compressionPositions);
                    }
                }
            }

            // On a compression, sometimes there is some ringing that occurs after.  After the compression the impedance hovers at a value, that is not where
            // it was prior to the compression.  Find those failure points
            if (positions.Count > 0)
            {
                positions.Sort();

                // At 250 Hz this is 83, so each check spans up to 167 samples, clipped to the
                // signal's bounds.
                var offsetSize = (int)MathTool.Round(sampleRate / 3); // 1/3 of a second should be safe
                var pointsToRemove = new List<int>();
                for (var i = 0; i < positions.Count; i++)
                {
                    var startIndex = positions[i] - offsetSize;
                    if (startIndex < 0)
                    {
                        startIndex = 0;
                    }
                    var endIndex = positions[i] + offsetSize;
                    if (endIndex >= signal.Length)
                    {
                        endIndex = signal.Length-1;
                    }

                    var impedanceValues = signal.Where( (x, j) => (j >= startIndex) && (j <= endIndex) );
                    // A window containing NaN keeps its position, because continue skips the
                    // removal test.
                    if (impedanceValues.Any( x => Double.IsNaN(x)))
                    {
                        // dead channel
                        continue;
                    }
                    // Removal needs every value in the window below the threshold; one sample at
                    // or above it keeps the position.
                    if (impedanceValues.All(x => x < AmplitudeThreshold))
                    {
                         pointsToRemove.Add(i);
                    }
                }
                if (pointsToRemove.Count > 0)
                {
                    // pointsToRemove holds indices into the sorted list, so the filter must run on
                    // that same ordering.
                    positions = positions.Where((x, i) => !pointsToRemove.Contains(i)).ToList();
                }
            }

            // With the default offset of 1 this adds zero; an offset of 0 moves every index down
            // by one.
            for (var i = 0; i < positions.Count; i++)
            {
                positions[i] = positions[i] + (positionOffset - 1);
            }

            return positions;
        }

        private const double AmplitudeThreshold = 121.95;
    }
}
