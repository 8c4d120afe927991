/*
 * Filters compression indices, keeping those whose local impedance amplitude is not small next to
 * nearby compressions. Each compression gets a slice of impedance reaching half the gap to its
 * neighbour, capped in width. Its amplitude is the Range().Diff().First() of that slice. A
 * compression survives when its amplitude exceeds 0.4 times the median amplitude of up to five
 * compressions on each side lying within a sample-distance limit. Survivors keep input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Linq;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    internal class SmallCompressionRemover
    {
        public SmallCompressionRemover()
        {
            _numberOfCompressionsToCompare = 5;
            _amplitudeScaleFactor          = 0.4;
        }


        public IEnumerable<int> RemoveSmallCompressions(IEnumerable<int> compressionLocations, double[] impedance, double sampleRate)
        {
            var compressionCount = compressionLocations.Count();
            if (compressionCount < 2)
            {
                // With zero or one location there are no neighbours to compare, so the input is
                // returned unchanged.
                return compressionLocations;
            }

            var compressionAmplitudes = new double[compressionCount];
            // Neighbour distance limit, for example 5 × round(250 × 1.2) = 1500 samples at 250 Hz.
            var sampleDiff = _numberOfCompressionsToCompare * (int)MathTool.Round(sampleRate * 1.2);

            // Assumes 20mm compression amplitude
            var maxAmplitudeWidth = (int)MathTool.Round(20d * sampleRate / 125d );
            // Half of each gap, floored. For example, locations 100, 180, 250 give gaps 80 and 70,
            // then 40 and 35.
            var diffBetweenSameSideCompression = compressionLocations.Diff().Select(v => (int)(Math.Floor(v / 2.0))).ToArray();
            
            // Repeating the first half-gap makes one value per compression: 40, 40, 35 for three
            // locations.
            diffBetweenSameSideCompression = diffBetweenSameSideCompression.Take(1).Concat(diffBetweenSameSideCompression).ToArray(); // duplicate the first value
            diffBetweenSameSideCompression = diffBetweenSameSideCompression.Select(v => MathTool.Min(v, maxAmplitudeWidth)).ToArray();
            
            // Start indices are clamped to 1, not 0, and end indices to the last impedance sample.
            var compressionStartIndex = compressionLocations.Zip(diffBetweenSameSideCompression, (x, y) => x - y).Select(v => v < 1 ? 1 : v);
            var compressionEndIndex = compressionLocations.Zip(diffBetweenSameSideCompression, (x, y) => x + y).Select(v => v >= impedance.Length ? (impedance.Length - 1) : v);
            // find max and min of impedance between each compression start and end
            
            for (var j = 0; j < compressionAmplitudes.Length; j++)
            {
                var compressionStart = compressionStartIndex.ElementAt(j);
                var compressionEnd = compressionEndIndex.ElementAt(j);
                // Take counts end minus start plus one, so the end sample is part of the slice.
                compressionAmplitudes[j] = impedance.Skip(compressionStart).Take(compressionEnd - compressionStart + 1).Range().Diff().First(); // include the last one for differentiation
            }

            var defendedCompressions = new List<int>();

            for (var i = 0; i < compressionLocations.Count(); i++)
            {
                try
                {
                    var otherCompressionIndices = new List<int>(); 

                    // Visits indices i−5 to i+5. Clamping at the ends repeats boundary indices,
                    // and the Contains check keeps each neighbour once while skipping i itself.
                    for (var neighbourSampleIndex = 0; neighbourSampleIndex < 11; ++neighbourSampleIndex)
                    {
                        var index = i - 5 + neighbourSampleIndex;
                        if (index < 0)
                        {
                            index = 0;
                        }

                        if (index >= compressionLocations.Count())
                        {
                            index = compressionLocations.Count() - 1;
                        }

                        var other = index;
                        if (other != i && !otherCompressionIndices.Contains(other))
                        {
                            var otherCompressionLocation = compressionLocations.ElementAt(other);
                            var compressionLocation = compressionLocations.ElementAt(i);
                            var sampleDifference = Math.Abs(otherCompressionLocation - compressionLocation);
                            
                            if ( sampleDifference <= sampleDiff)
                            {
                                otherCompressionIndices.Add(other);
                            }
                        }
                    }

                    // The median is taken only over neighbours that passed the distance limit,
                    // then scaled by 0.4.
                    var medianCompressionAmplitude = otherCompressionIndices.Select( v => compressionAmplitudes[v]).Median() * _amplitudeScaleFactor;
                    if (compressionAmplitudes[i] > medianCompressionAmplitude)
                    {
                        defendedCompressions.Add(compressionLocations.ElementAt(i));
                    }
                }
                catch (Exception ex)
                {
                    // An exception for one compression is logged, and that compression is left out
                    // of the result.
                    LogHelper.Logger.LogError(ex, default(LogCategory));
                }
            }

            return defendedCompressions;
        }

        private readonly int    _numberOfCompressionsToCompare;
        private readonly double _amplitudeScaleFactor;
    }
}
