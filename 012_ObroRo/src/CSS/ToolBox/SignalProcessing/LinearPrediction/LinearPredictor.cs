/*
 * Reconstructs missing samples by linear prediction: coefficients are resolved from the known
 * samples, then each new sample is predicted from the ones before it. Extrapolating left runs the
 * rightward prediction on a reversed copy and reverses the result. Interpolation extrapolates each
 * side across the gap and hands both arrays to the combiner.
 */
using System;
using System.Linq;
using ObroRo.CSS.ToolBox.SignalProcessing.Batched;

namespace ObroRo.CSS.ToolBox.SignalProcessing.LinearPrediction
{
    public class LinearPredictor : IWaveformReconstructor
    {
        public LinearPredictor(ICoefficientsResolver coefficientsResolver, IWaveformCombiner waveformCombiner)
        {
            if (coefficientsResolver == null)
            {
                throw new ArgumentNullException("coefficientsResolver");
            }

            if (waveformCombiner == null)
            {
                throw new ArgumentNullException("waveformCombiner");
            }

            _coefficientsResolver = coefficientsResolver;
            _waveformCombiner = waveformCombiner;
        }

        #region Implementation of IWaveformReconstructor

        public double[] Interpolate(double[] leftWaveform, double[] rightWaveform, int samplesToInterpolate)
        {
            // The first array passed is left plus the gap and the second is the gap plus right.
            // With 10 left samples, 8 right samples and a gap of 4, the combiner receives arrays
            // of 14 and 12 samples.
            return _waveformCombiner.CombineWaveforms(ExtrapolateRight(leftWaveform, samplesToInterpolate), ExtrapolateLeft(rightWaveform, samplesToInterpolate), samplesToInterpolate);
        }

        public double[] ExtrapolateLeft(double[] rightWaveform, int samplesToReconstruct)
        {
            var result = ExtrapolateRight(rightWaveform.Reverse().ToArray(), samplesToReconstruct);
            Array.Reverse(result);
            return result;
        }

        public double[] ExtrapolateRight(double[] leftWaveform, int samplesToReconstruct)
        {
            if (samplesToReconstruct < 1)
            {
                throw new ArgumentOutOfRangeException("samplesToReconstruct");
            }

            var result = new double[leftWaveform.Length + samplesToReconstruct];
            leftWaveform.CopyTo(result, 0);

            var coefficients = _coefficientsResolver.ResolveCoefficients(leftWaveform);
            for (int i = leftWaveform.Length; i < result.Length; ++i)
            {
                for (int j = 0; j < coefficients.Length; ++j)
                {
                    // Each new sample is minus the sum of coefficient j times the sample j+1
                    // places back, and earlier predicted samples count too. Indexes before the
                    // start are skipped, so empty input yields zeros. With the single coefficient
                    // -1, input 1,2,3 plus two samples gives 1,2,3,3,3.
                    int resultIndex = i - j - 1;
                    if (resultIndex >= 0)
                    {
                        result[i] -= coefficients[j]*result[resultIndex];
                    }

                }
            }

            return result;
        }

        #endregion

        #region Fields and Properties

        private readonly ICoefficientsResolver _coefficientsResolver;
        private readonly IWaveformCombiner _waveformCombiner;

        #endregion

    }
}
