using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Linq;
using ObroRo.CodeStat.CprAnalysis.Signal;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    /// <summary>
    /// Analyzes a signal for peaks and repeating patterns (specifically 
    /// for compressions
    /// </summary>
    internal class DetectionSignalAutoCor
    {
        /// <summary>
        /// List of RegionDataInfo extracted during the search
        /// </summary>
        public IEnumerable<RegionDataInfo> RegionData
        {
            get
            {
                // This is the live list, so a later MakeDetectionSignal call clears what a caller
                // is holding.
                return _regionData;
            }
        }

        /// <summary>
        /// Applies a windowing function on the input signal, sampled at the
        /// provided sample rate which attempts to find data containing
        /// repeating peaks.
        /// </summary>
        /// <param name="signal">Input signal</param>
        /// <param name="sampleRate">Sample rate of the signal</param>
        /// <param name="userPatternLength">Caller defined length of the pattern instead of trying to discover it</param>
        public void MakeDetectionSignal( double[] signal, double sampleRate, int userPatternLength = 0 )
        {
            // At 250 Hz this gives round(3.2 * 250) = 800 samples, and each window then reads 801
            // of them.
            const double windowSizeSec = 3.2;
            _userPatternLength = userPatternLength;
            var windowSize = (int) MathTool.Round(windowSizeSec * sampleRate);

            // Each call replaces the results of the previous one, and RegionData reflects that
            // because it returns this same list.
            _regionData.Clear();
            // The bound keeps index + windowSize inside the signal, as GetSubSignal copies
            // windowSize + 1 samples. A signal no longer than one window yields no regions.
            for( int index = 0; index < signal.Length - windowSize; )
            {
                // A full window is skipped when nothing is found or the window throws.
                int step = windowSize;
                try
                {
                    // Sample positions are relative to the window, so a hit moves the next window
                    // to just past its last kept peak.
                    if( ProcessWindowPosition( signal, index, windowSize ) )
                    {
                        // Do not overlap detections. Move stepping past the last found sample.
                        step = _samplePositions.Last() + 1;
                    }
                }
                catch( Exception ex )
                {
                    // One failing window is logged and passed over, and the scan goes on.
                    LogHelper.Logger.LogError( ex, default(LogCategory) );
                }

                index += step;
            }
        }

        /// <summary>
        /// Process a segment of the signal at the index given.  If a pattern is found, that pattern is
        /// used to create a delta signal representing where the pattern repeats within the window.
        /// The detection signal, along with other information about the data is saved in RegionDataInfo.
        /// </summary>
        /// <param name="signal">Signal where compressions/ventilations are to be found</param>
        /// <param name="index">Index into signal to start analyzing</param>
        /// <param name="windowSize">Number of samples to search, analyze.  Usually set this to a couple of seconds of data.</param>
        /// <returns>
        /// 'true' if a repeating pattern was found in the signal.  RegionDataInfo will contain data regarding the process, position
        /// and other useful information.
        /// </returns>
        private bool ProcessWindowPosition(double[] signal, int index, int windowSize)
        {
            #region Local variables
            double[] peakCurve;
            #endregion

            // Get the signal that we're to work with
            var subSignal = GetSubSignal(signal, index, windowSize);

            // Get the autocorrelation function for this 
            var acfData = SignalLib.Acf(subSignal, subSignal.Length);
            // A single NaN in the autocorrelation rejects the whole window.
            if (acfData.Any(v => double.IsNaN(v)))
            {
                LogAgent.Debug("Bad acf at {0}", index);
                return false;
            }

            // find the 'peak' of the strongest region after the first zero crossing
            var patternLength = FindLengthOfStrongestRepeatingPattern(acfData);

            // Find the peak location in the acf data
            var peakDetector = new PeakDetectorDiscovery();
            var patternPeakIndicies = peakDetector.FindPeaks(acfData, 0);
            if (patternPeakIndicies == null)
            {
                LogAgent.Debug("No peaks found at {0}", index);
                return false;
            }

            // This counts the autocorrelation peaks above AcfThreshold, plus one.
            var numberOfPeaks = patternPeakIndicies.Select(v => acfData[v]).Where(v => v > AcfThreshold).Count() + 1;

            // For example, a 800-sample window with a 150-sample pattern allows at most
            // round(5.33) = 5 maxima.
            var maxNumberOfMaximas = (int)MathTool.Round((double)windowSize/(double)patternLength);
            var maximaCount = MathTool.Min(numberOfPeaks, maxNumberOfMaximas);

            // Where are the maxima in the acfs?
            var peakCurveDef = new double[patternLength];
            // The template is the first pattern length of the window itself, so the convolution
            // responds where that shape repeats.
            Array.Copy(subSignal, peakCurveDef, patternLength);
            // An all-zero template would make the convolution all zero, so a flat 0.1 template is
            // used in its place.
            if (peakCurveDef.All(x => x == 0))
            {
                for (int i = 0; i < peakCurveDef.Length; i++)
                {
                    peakCurveDef[i] = 0.1;
                }
            }
            peakCurve = SignalLib.Convolve(subSignal, peakCurveDef, ConvolveType.Open);
            // Near-zero values become exactly zero and the rest are cut to single precision, so
            // round-off is not passed to the peak search.
            peakCurve = peakCurve.Select(v => Math.Abs(v) < 0.0001 ? 0 : v).Select(v => (double)(float)v).ToArray();

            // Find the maxima in the smoothing curve
            if (-peakCurve.Min() > peakCurve.Max())
            {
                // If the negative swing is larger, the curve is flipped so that the strongest
                // response shows up as maxima.
                for (int index1 = 0; index1 < peakCurve.Length; index1++)
                {
                    peakCurve[index1] = -peakCurve[index1];
                }
            }
            peakDetector = new PeakDetectorDiscovery();
            var maximaLocations = peakDetector.FindPeaks(peakCurve, 0, index);
            if (maximaLocations == null)
            {
                LogAgent.Debug("No peaks found at {0}", index);
                return false;
            }
            // The final count is capped by the acf peaks, by the window/pattern ratio and by the
            // maxima actually located.
            maximaCount = MathTool.Min(maximaCount, maximaLocations.Length);

            // A single maximum cannot show a repeat.
            if (maximaCount == 1)
            {
                LogAgent.Debug("Only one maxima found at {0}", index);
                return false;
            }

            // Grab the indices the strongest peaks at the discovered locations
            var maximaValues = maximaLocations.Select(v => peakCurve[v]);
            // These are indices into maximaLocations, strongest curve value first.
            var indices = maximaValues.WhichOrdered(OrderKind.Desc);
            if (indices.Count() < maximaCount)
            {
                LogAgent.Debug("Not enough count of maximaValues at {0}", index);
                return false;
            }
            indices = indices.Take(maximaCount);
            // This also catches a count of zero, for example when no maxima were located.
            if (indices.Count() < 2)
            {
                LogAgent.Debug("length(indices)={0} smaller than 2 at {1}", indices.Count(), index);
                return false;
            }
            // Order matters here, because stronger peaks claim their neighbourhood first.
            _samplePositions = RejectPeaksCloserThanHalfPatternLength(maximaLocations, indices, patternLength).ToArray();

            // Normalize the sample positions based on the first one and remove any samples that could be a duplicate
            _samplePositions = _samplePositions.OrderBy(x => x).ToArray();
            // With a user pattern length no gap trimming is done. Otherwise positions stop at the
            // first gap above 1.5 patterns. For example, length 100 and positions 10,110,215,400
            // give diffs 100,105,185, so 10,110,215 are kept.
            if (_userPatternLength == 0)
            {
                var sampleDiffs = _samplePositions.Diff();
                var which = sampleDiffs.Which(x => x > 1.5 * patternLength);
                if (which.Count() > 0)
                {
                    _samplePositions = _samplePositions.Take(which.First() + 1).ToArray();
                }
            }

            // get the values from the curve at the sample positions
            var sampleValues = _samplePositions.Select(x => peakCurve[x]);

            // Calculate RMS for the window
            var rawRms = index > 0 ? signal.Skip(index).Take(windowSize + 1) : signal.Take(windowSize + 1);
            // The RMS is taken from the raw samples rather than the compressed sub-signal.
            // CompressionRegionLocator compares it against MinimumRmsThreshold.
            var rmsSignal = Math.Sqrt(rawRms.Average(x => Math.Pow(x, 2)));

            _regionData.Add(new RegionDataInfo()
            {
                RegionLocation = index, 
                WindowSize = windowSize, 
                PatternLength = patternLength,
                SampleValues = sampleValues, 
                SamplePositions = _samplePositions,
                RmsSignal = rmsSignal
            });

            return true;
        }

        /// <summary>
        /// After peaks are detected, they are overlapping.  These overlapping peaks are first rated
        /// and then the peaks are removed by checking if each peak is within half of the pattern length.
        /// 
        /// 1. Take the peaks, remove the overlapping peaks
        /// 2. Order the maximaValues according to their strength
        /// 3. Calculate half of the pattern length, call it x
        /// 4. Take the strongest peak
        /// 5. Place a similar sized window centered about this peak and remove all peaks that fall within the window.
        /// 6. Move to the next strongest peak that persisted and repeat step 5
        /// 7. Continue until we exhaust all peaks
        /// 8. Return the peaks that persisted
        /// </summary>
        /// <param name="maximaLocations">Location of all, including overlapped, peaks found</param>
        /// <param name="indices">Sorted indicies of the maximaLocations</param>
        /// <param name="patternLength">Length of the pattern found</param>
        /// <returns>Peaks that are isolated</returns>
        private static IEnumerable<int> RejectPeaksCloserThanHalfPatternLength( IList<int> maximaLocations, IEnumerable<int> indices, int patternLength )
        {
            // The first, strongest peak is always kept, and an empty index list gives an empty
            // result.
            var maximaKept = new List<int>();
            // For example, a pattern of 100 gives 50, so a peak survives only if it lies more than
            // 50 samples from every peak already kept.
            var threshold = MathTool.Round(0.5 * patternLength);
            var first = true;
            foreach (var j in indices)
            {
                var samplePosition = maximaLocations[j];
                if( first )
                {
                    maximaKept.Add(samplePosition);
                    first = false;
                }
                else if(maximaKept.All(x => Math.Abs(x - samplePosition) > threshold))
                {
                    maximaKept.Add(samplePosition);
                }
            }

            return maximaKept;
        }

        /// <summary>
        /// Find the first location whose value crosses zero after the first peak is found.  Seach after this crossing for
        /// the next peak which represents the length of the next pattern
        /// </summary>
        /// <param name="acf">The acf data to be searched</param>
        private int FindLengthOfStrongestRepeatingPattern(double[] acf)
        {
            // A caller-given length bypasses discovery completely.
            if (_userPatternLength != 0)
            {
                return _userPatternLength;
            }
            // If the acf never goes negative, First throws, and MakeDetectionSignal logs that and
            // skips the window.
            var firstCrossing = acf.Which(x => x < 0).First();

            // This is the index of the largest acf value at or after the first negative lag.
            var patternLength = acf.WhichMax((x, i) => i >= firstCrossing );

            // When the repeat is weaker than AcfThreshold, the pattern becomes the whole acf
            // length. If that spans the window, maxNumberOfMaximas is at most 1 and the window is
            // rejected.
            if (acf[patternLength-1] < AcfThreshold)
            {
                patternLength = acf.Length;
            }

            return patternLength;
        }

        /// <summary>
        /// Extracts and does some mangling on the raw signal to make peaks standout
        /// </summary>
        /// <param name="signal">Full length raw data</param>
        /// <param name="index">Index to start analysis</param>
        /// <param name="windowSize">Specified window size to search</param>
        /// <returns>Pre-Processed signal to be windowed and searched</returns>
        private static double[] GetSubSignal( double[] signal, int index, int windowSize )
        {
            // The caller's loop bound guarantees these windowSize + 1 samples exist.
            var subSignal = new double[windowSize + 1];
            Array.Copy(signal, index, subSignal, 0, subSignal.Length);

            // Magnitudes are compressed while the sign is kept, and a sample at the smallest
            // magnitude m keeps it. For example, m = 4 and x = -20 give -(sqrt(17) + 3) ≈ -7.12.
            var minValue = subSignal.Select(Math.Abs).Min();
            subSignal = subSignal.Select( x => MathTool.Sign(x) * (Math.Sqrt(Math.Abs(x) - minValue + 1) + minValue - 1)).ToArray();

            return subSignal;
        }

        #region Class data

        /// <summary>
        /// List of information about each region of the original signal that is analyzed
        /// </summary>
        private readonly List<RegionDataInfo> _regionData = new List<RegionDataInfo>();

        /// <summary>
        /// Values below this threshold trigger a new pattern match 
        /// </summary>
        private const double AcfThreshold = 0.098;

        /// <summary>
        /// A value of 0 means the pattern length is discovered from the acf.
        /// </summary>
        private int _userPatternLength;
        /// <summary>
        /// These are window-relative positions from the last successful window, and
        /// MakeDetectionSignal reads them to pick its next step.
        /// </summary>
        private int[] _samplePositions;

        #endregion
    }
}
