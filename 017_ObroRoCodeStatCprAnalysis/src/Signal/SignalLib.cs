using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace ObroRo.CodeStat.CprAnalysis.Signal {
	/// <summary>
	/// Signal processing helpers
	/// </summary>
	public sealed class SignalLib {
		/// <summary>
		/// Filtering discrete signal 'x' with given signal 'filter'.
		/// </summary>
		/// <param name="x">Discrete signal</param>
		/// <param name="filter">Discrete signal</param>
		/// <returns>Returns filtered signal</returns>
		public static double[] Filter(double[] x, double[] filter) {
			// fc centres the filter on each output sample: tap k of input sample n lands on output
			// n + k - fc.
			int fc = filter.Length / 2;
			double[] y = new double[x.Length];
			int startIndex = fc;
			int endIndex = y.Length - fc;
			for (int n = 0; n < x.Length; n++) {
				for (int k = 0; k < filter.Length; k++) {
					int i = n + k - fc;
					// Outputs within fc of either end are set to NaN instead of being partly
					// summed. A 5-tap filter on 10 samples leaves y[0], y[1], y[8] and y[9] as
					// NaN. An empty filter leaves y all zeros.
					if (i >= startIndex && i < endIndex) {
						y[i] += x[n] * filter[k];
					} else if (i >= 0 && i < y.Length) {
						y[i] = Double.NaN;
					}
				}
			}
			return y;
		}

		/// <summary>
		/// Autocorrelation function
		/// </summary>
		/// <param name="input"></param>
		/// <param name="lagMax"></param>
		/// <returns></returns>
		public static double[] Acf(double[] input, int lagMax) {
			// Limit maximum lag length
			if (lagMax >= input.Length - 1) {
				lagMax = input.Length - 1;
			}
			// An empty input has already clamped lagMax to -1, so it ends here.
			if (lagMax < 0) {
				throw new ArgumentException("lagMax");
			}

			// The mean ignores NaN samples, and Average throws if every sample is NaN. NaN samples
			// stay NaN after centring and are skipped pair by pair below.
			double mean = input.Where(v => !Double.IsNaN(v)).Average();
			var x = input.Select(v => v - mean).ToArray();
			var result = new double[lagMax + 1];
			for (int lag = 0; lag <= lagMax; lag++) {
				double acf = 0;
				int counted = 0;
				for (int i = 0; i < x.Length - lag; i++) {
					if (!Double.IsNaN(x[i + lag]) && !Double.IsNaN(x[i])) {
						acf += x[i + lag] * x[i];
						counted++;
					}
				}
				result[lag] = (counted > 0) ? acf / (counted + lag) : Double.NaN;
			}

			// Dividing by the lag-0 value makes result[0] equal 1. A single centred sample gives 0
			// at lag 0, so it is set to 1 directly to avoid 0/0.
			double x0 = result[0];
			if (x.Length == 1) {
				result[0] = 1;
			} else {
				for (int i = 0; i <= lagMax; i++) {
					result[i] /= x0;
				}
			}
			return result;
		}

		#region Convolution

		/// <summary>
		/// Circular single-period convolution
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public static double[] Convolve(double[] x, double[] y, ConvolveType type = ConvolveType.Circular) {
			const double X = 0.0; //ZERO padding

			int fc = y.Length - 1;
			// Padding
			if (type != ConvolveType.Circular) {
				// Non-circular mode pads x with fc leading zeros and pads y with trailing zeros to
				// the same length. x of 10 and y of 3 give n = 12.
				var x1 = new double[fc + x.Length];
				Array.Copy(x, 0, x1, fc, x.Length);

				var y1 = new double[fc + x.Length];
				Array.Copy(y, 0, y1, 0, y.Length);

				x = x1;
				y = y1;
			}

			if (x.Length != y.Length) {
				throw new ArgumentException(Resources.NonLocalizableStrings.ErrorSignalConvolveLengthMismatch);
			}
			int n = y.Length;

			// Convolve
			IEnumerable<Complex> x1r = x.Select(re => new Complex(re, X));
			IEnumerable<Complex> y1r = y.Select(re => new Complex(re, X));

			x1r = SignalLib.Fft(x1r.ToArray());
			y1r = SignalLib.Fft(y1r.ToArray());

			IEnumerable<Complex> z = VectorMul(x1r, y1r.Select(Complex.Conjugate));
			z = SignalLib.Fft(z.ToArray(), true);

			// Choose result to give
			if (type == ConvolveType.Filter) {
				// Filter mode keeps n - 2·fc values, which is 8 in the example above.
				z = z.Skip(fc).Take(n - fc - fc);
			}

			// The inverse transform is unscaled, so dividing by n restores the input scale.
			return z.Select(c => c.Real / n).ToArray();
		}

		private static IEnumerable<Complex> VectorMul(IEnumerable<Complex> left, IEnumerable<Complex> right) {
			// Count enumerates both sequences, and they must have equal length.
			if (left.Count() != right.Count()) {
				throw new ArgumentException(Resources.NonLocalizableStrings.ErrorSignalConvolveLengthMismatch);
			}
			return left.Zip(right, (x, y) => x * y);
		}

		#endregion

		#region FFT / DFT

		/// <summary>
		/// Discrete Fourier trasnform of the specified array of <see cref="Complex"/> type.
		/// </summary>
		/// <param name="z">Array of a complex numbers</param>
		/// <param name="inverse">Indicates if inverse transformation must be calculated (from frequency domain to time domain).</param>
		/// <returns></returns>
		public static Complex[] Dft(Complex[] z, bool inverse) {
			// kt is ±2π/N, and its sign selects the direction. Neither direction scales by 1/N.
			double kt = (inverse ? 2 : -2) * Math.PI;
			kt /= z.Length;
			// fq is the element's index in z and serves as the frequency bin. Each bin is computed
			// independently of the others.
			var results = z.AsParallel().AsOrdered()
				.Select((v, fq) => CalcDftItem(z, fq, kt))
				.ToArray();
			return results;
		}

		private static Complex CalcDftItem(Complex[] z, int fq, double kt) {
			int N = z.Length;
			double re = 0;
			double im = 0;
			for (int n = 0; n < N; n++) {
				double arg = kt * fq * n;
				double cos = Math.Cos(arg);
				double sin = Math.Sin(arg);
				var Z = z[n];
				// Real and imaginary parts of z[n] multiplied by cos(arg) + i·sin(arg).
				re += Z.Real * cos - Z.Imaginary * sin;
				im += (Z.Real * sin + Z.Imaginary * cos);
			}
			return new Complex(re, im);
		}

		/// <summary>
		/// Fast fourier transform
		/// </summary>
		/// <param name="z"></param>
		/// <param name="inverse"></param>
		/// <returns></returns>
		public static Complex[] Fft(Complex[] z, bool inverse = false) {
			// This delegates to the direct sum, so cost grows with the square of the length.
			return Dft(z, inverse);
		}
		#endregion
	}
}
