using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    internal class SmallGroupRemover
    {
        public SmallGroupRemover()
        {
            _minimumNumberInGroup = 5;
            _groupSeparationThresholdScale = 1.2;
        }

        public IEnumerable<int> RemoveGroups(IEnumerable<int> compressionLocations, double sampleRate)
        {
            if (compressionLocations.Count() < 2)
            {
                return compressionLocations;
            }

            var defendedCompressions = new List<int>();
            // At 250 Hz this is 300 samples.
            var groupSeparationThreshold = MathTool.Round( sampleRate * _groupSeparationThresholdScale );

            var intervals = compressionLocations.Diff().ToArray();
            var startOfGroup = 0;

            var i = 0;
            // Interval i lies between compressions i and i + 1, and a gap above the threshold ends
            // a group at compression i.
            for (; i < intervals.Length - 1; i++) // don't look at the last interval as it is flagged as at the end of the group
            {
                if (intervals[i] > groupSeparationThreshold)
                {
                    if ((i - startOfGroup + 1) >= _minimumNumberInGroup)
                        // A new group is a minimum of 5 compressions after removing the "failed" compressions
                    {
                        for (var j = startOfGroup; j <= i; j++)
                        {
                            defendedCompressions.Add(compressionLocations.ElementAt(j));
                        }
                    }
                    startOfGroup = i + 1;
                }
            }
            // last "interval" is not actually an interval, but we need to "include" it as a valid compression point
            if ((i - startOfGroup + 2) >= _minimumNumberInGroup) // add to the last group
            {
                for (var j = startOfGroup; j <= i + 1; j++)
                {
                    defendedCompressions.Add(compressionLocations.ElementAt(j));
                }
            }

            return defendedCompressions;
        }


        private readonly int _minimumNumberInGroup;
        private readonly double _groupSeparationThresholdScale;
    }
}
