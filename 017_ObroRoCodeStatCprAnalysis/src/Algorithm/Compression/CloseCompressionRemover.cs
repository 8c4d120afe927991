/*
 * Thins an ordered list of compression sample positions so that each kept position lies more than
 * a sample-rate-scaled gap after the previously kept one, and the first position is always kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    /*-----------------------------------------------------------------------*/
    class CloseCompressionRemover
    {
        /*-------------------------------------------------------------------*/
        public IEnumerable<int> RemoveCloseCompressions(IEnumerable<int> compressionLocations, double sampleRate)
        {
            // Zero or one position is returned as given.
            if (compressionLocations.Count() <= 1 )
            {
                return compressionLocations;
            }

            var rateFactor = sampleRate / 125.0;
            // The gap is 38 samples at 125 Hz and scales linearly with the rate, so 250 Hz gives
            // 76 samples.
            var minimumGap = MathTool.Round(38.0 * rateFactor);

            List<int> newCompressionList = new List<int>();

            /* 最初は必ず計測する */
            newCompressionList.Add( compressionLocations.First() );

            for(int  i = 1 ; i < compressionLocations.Count() ; ++i)
            {
                // Measured against the last kept position, not the previous input, so a dense run
                // collapses: with a gap of 38, positions 0, 30 and 60 keep 0 and 60.
                var offset = compressionLocations.ElementAt(i) - newCompressionList.Last();
                if (offset > minimumGap)              //near [minfs 以下] の圧迫を削除する
                {
                    newCompressionList.Add(compressionLocations.ElementAt(i));
                }
            }

            return newCompressionList;
        }
    }
}
