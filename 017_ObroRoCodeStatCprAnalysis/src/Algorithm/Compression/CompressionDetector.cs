/*
 * Turns a scaled raw waveform into a list of compression sample positions. Samples are multiplied
 * by the scale factor, band-pass filtered and zeroed outside the valid intervals. A detection
 * signal is then built from them; its region data goes first through the region locator and is
 * then handed, with the filtered signal, to the individual-compression finder. The positions found
 * pass through three pruning steps in a fixed order: close positions, then small compressions
 * judged against the filtered signal, then small groups. Each step consumes the previous step's
 * output, so reordering them changes which positions survive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Entities;
using ObroRo.CodeStat.CprAnalysis.Signal;
using ObroRo.CodeStatDataModel.BusinessLogic;
using System.Diagnostics;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    /* cpr1 の GatherCompressions */
    /*-----------------------------------------------------------------------*/
    public class CompressionDetector
    {
        /*-------------------------------------------------------------------*/
        public CompressionDetector()
        {
            Version = 11;
        }

        /*-------------------------------------------------------------------*/
        public int Version { get; private set; }

        public IEnumerable<int> Run( ContinuousWave inputWave ) 
        {
            return Run( inputWave, 1.0 );
        }

        public IEnumerable<int> Run( ContinuousWave inputWave, double sensitivity ) 
        {
            // Sensitivity multiplies the wave's scale factor, so a sensitivity of 2 doubles every
            // scaled sample before filtering.
            return this.Run( inputWave.RawWave, inputWave.ValidIntervals, inputWave.ScaleFactor * sensitivity, inputWave.SampleRate );
        }

        /*-------------------------------------------------------------------*/
        public IEnumerable<int> Run(
            IEnumerable<short> rawWave, 
            IEnumerable<SampleInterval> validIntervals, 
            double scaleFactor, 
            double sampleRate)
        {
            double[] signal = rawWave.Select(v => v * scaleFactor).ToArray();
            LogAgent.Debug("ScaleFactor: {0}", scaleFactor);
           //圧迫の回数を求める
            var filterSize = (int)MathTool.Round(199.0 * sampleRate / 125.0);
            // The kernel length is forced odd: at 125 Hz it is 199 already, while at 250 Hz it
            // rounds to 398 and becomes 399.
            if (filterSize % 2 == 0) { ++filterSize; }
            // Cutoffs are passed as fractions of the sample rate, so the pass band stays at 1.5 to
            // 10 Hz whatever the rate.
            var filter = new SincFilter(filterSize, 1.5 / sampleRate, 10.0 / sampleRate);
            // NaN outputs are replaced by 0 so that no NaN reaches the later stages.
            signal = SignalLib.Filter(signal, filter.Kernel).Select(x => double.IsNaN(x) ? 0 : x).ToArray();
 
            //Remove Invlalid data
            var invalidDataRemover = new InvalidDataRemover();
            // Zeroing comes after filtering, so the filter still sees the samples inside invalid
            // stretches, while every later stage sees zeros there.
            signal = invalidDataRemover.RemoveInvalidData(signal, validIntervals);
            
 
            //make detection signal
            var detectionSignal = new DetectionSignalAutoCor();
            detectionSignal.MakeDetectionSignal(signal, sampleRate, 0);
            
            //find compression Regions.
            var compressionRegionLocator = new CompressionRegionLocator();
            // The finder below reads the same RegionData object after this call has run on it, so
            // the locator has to run first.
            compressionRegionLocator.FindRegions(detectionSignal.RegionData);
 
            //find individual compreesions.
            var individualCompressionFinder = new IndividualCompressionFinder();
            var compressionsFound = individualCompressionFinder.GetCompressionPositions(
                detectionSignal.RegionData, 
                signal, 
                sampleRate, 
                1);

            //cpr1 の処理後
            //#圧迫の回数を求める
            var closeCompressionRemover = new CloseCompressionRemover();
            compressionsFound = closeCompressionRemover.RemoveCloseCompressions(compressionsFound, sampleRate);


            // #小さい圧迫を削除する
            var smallCompressionRemover = new SmallCompressionRemover();
            compressionsFound = smallCompressionRemover.RemoveSmallCompressions(compressionsFound, signal, sampleRate);
 
            var groupRemover = new SmallGroupRemover();
            compressionsFound = groupRemover.RemoveGroups(compressionsFound, sampleRate);

            LogAgent.Debug("Found Compression Count: {0}", compressionsFound.Count());
 
            return compressionsFound;
        }

    }
}
