using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.SignalProcessing.LinearPrediction
{
    /// <summary>Coefficients resolver based on Burg's algorithm</summary>
	public class BurgsResolver : ICoefficientsResolver
	{
        /// <summary>The model order (filter length)</summary>
        private readonly int _modelOrder;

        /// <summary>Waveform length limit for the resolver to run</summary>
        private readonly int _minWaveformLength;

        /// <summary>Fallback coefficients resolver used for signals shorter than the <see cref="_modelOrder"/>.</summary>
        private readonly ICoefficientsResolver _fallbackResolver;

        /// <summary>Burgs resolver c-tor</summary>
        [SuppressMessage("Microsoft.Contracts", "Invariant-04-PublicOrSerializationVisibleTypesShouldCheckArgumentsForNull.Warn", Justification = "This is a primitive type.")]
		public BurgsResolver(int modelOrder, int minWaveformLength, ICoefficientsResolver fallbackResolver)
		{
			// Only modelOrder is validated. fallbackResolver may be null.
			if (modelOrder < 1) throw new ArgumentOutOfRangeException("modelOrder", modelOrder, NonLocalizableStrings.ResolverModelOrderIsTooSmall);
			_modelOrder = modelOrder;
            _minWaveformLength = minWaveformLength;
            _fallbackResolver = fallbackResolver;
		}

        private static double Sqr(double x) { return x * x; }

		/// <summary>Coefficients resolving algorithm itself</summary>
		public double[] ResolveCoefficients(double[] waveform)
		{
			// Return immediately if the waveform is too short or to resolve on this method
			if (waveform.Length <= _modelOrder || waveform.Length < _minWaveformLength) return GetFallbackCoefficients(waveform);

			// Allocate the backward and forward prediction errors
			// The forward errors will be overwritten but it does not matter to us
			var b = (double[])waveform.Clone();
			// The errors start as copies, so the caller's array is never modified.
			var f = (double[])waveform.Clone();

			// Allocate the actual coefficients
			var c = new double[_modelOrder + 1];

			// Initialize the coefficients. First one is intentionally <C[0] = 1>.
			c[0] = 1;

			// Run the resolving.
			for (var i = 0; i < _modelOrder; i++)
			{
				// The forward term of the mean-square error
				var k = (-2) * f.Take(waveform.Length - i - 1).Zip(b.Skip(i + 1), (x1, x2) => x1 * x2).Sum() / (b.Skip(i + 1).Select(Sqr).Sum() + f.Take(waveform.Length - i - 1).Select(Sqr).Sum());

				// Updates c[0..i+1] in place from both ends toward the middle. Both new values are
				// computed before either is written. Example: stage i=0 turns c=[1,0] into [1,k].
				for (int dw = 0, uw = i + 1; uw >= dw; dw++, uw--)
				{
					var duw = c[dw] + k * c[uw];
					var uuw = c[uw] + k * c[dw];

					c[dw] = duw;
					c[uw] = uuw;
				}

				var j = i + 1;
				var index = 0;

				// The backward errors update from index i+1 and the forward errors from 0. The
				// overlap shrinks by one each stage, matching the Take and Skip lengths used for
				// k.
				while (j < waveform.Length)
				{
					var fj = b[j] + k * f[index];
					var bj = f[index] + k * b[j];

					b[j] = fj;
					f[index] = bj;
					j++;
					index++;
				}
			}

			// Prepares the output
			c = c.Skip(1).ToArray();
			// Fall back to the defaults if any NaN appears in the output
			if (c.Any(double.IsNaN)) return GetFallbackCoefficients(waveform);
			// Returns modelOrder coefficients, without the leading 1. An all-zero waveform makes k
			// 0/0, so it comes out NaN and takes the fallback instead.
			return c;
        }

        private double[] GetFallbackCoefficients(double[] waveform)
        {
            // Without a fallback, returns modelOrder NaNs so the length stays the same.
            return _fallbackResolver != null ? _fallbackResolver.ResolveCoefficients(waveform) : Enumerable.Repeat(double.NaN, _modelOrder).ToArray();
        }
    }
}
