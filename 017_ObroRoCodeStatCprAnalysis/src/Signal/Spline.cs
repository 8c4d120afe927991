/*
 * Builds a piecewise cubic curve through the support points and writes values sampled from it
 * through a callback. The constructor turns the points into per-interval slopes, solves a
 * tridiagonal system for the slope at each point, and stores four coefficients per interval.
 * Interpolate evaluates the curve at consecutive integer positions, using Locate to find the
 * interval and Calculate to evaluate it. Points must be in increasing x order and number at least
 * four, because the constructor indexes down to _n - 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Signal {
	/// <summary>
	/// Cubic spline interpolation
	/// </summary>
	public class Spline {
			
		/// <summary>
		/// Initializes a new instance of the <see cref="Spline"/> class.
		/// </summary>
		/// <param name="points">Support points of a signal.</param>
		public Spline(IEnumerable<KeyValuePair<double, double>> points) {
			_n = points.Count();
			_x = points.Select(v => v.Key).ToArray();
			var y = points.Select(v => v.Value).ToArray();
			var deltaX = _x.Diff().ToArray();
			var deltaY = y.Diff().ToArray();

			// Turns each deltaY into the slope of its interval; for example, points (0,0) and
			// (2,4) give 4 / 2 = 2.
			for (int i = 0; i < _n - 1; i++) {
				deltaY[i] /= deltaX[i];
			}

			var b = new double[_n - 2];
			var A = new double[_n - 2][];
			for(int i = 0; i < _n - 2; i++) {
				A[i] = new double[_n - 2];
			}
			// Fills the interior rows only; the first and last rows are set below with end
			// conditions that fold in the ratio q.
			for (int i = 1; i < _n - 3; i++) {
				A[i][i] = 2 * (deltaX[i] + deltaX[i + 1]);
				A[i][i - 1] = deltaX[i + 1];
				A[i][i + 1] = deltaX[i];
				b[i] = 3 * (deltaX[i + 1] * deltaY[i] + deltaX[i] * deltaY[i + 1]);
			}
			var q = deltaX[0] * deltaX[0] / deltaX[1];
			A[0][0] = 2 * deltaX[0] + deltaX[1] + q;
			A[0][1] = deltaX[0] + q;
			b[0] = deltaX[1] * deltaY[0] + deltaX[0] * deltaY[1] + 2 * deltaY[1] * (q + deltaX[0]);

			q = deltaX[_n - 2] * deltaX[_n - 2] / deltaX[_n - 3];
			A[_n - 3][_n - 3] = 2 * deltaX[_n - 2] + deltaX[_n - 3] + q;
			A[_n - 3][_n - 4] = deltaX[_n - 2] + q;
			b[_n - 3] = deltaX[_n - 2] * deltaY[_n - 3] + deltaX[_n - 3] * deltaY[_n - 2] + 2 * deltaY[_n - 3] * (deltaX[_n - 2] + q);
			
			var a = new double[_n - 2];
			var v = new double[_n - 2];
			var u = new double[_n - 2];
			var y2 = new double[_n - 2];
			var y1 = new double[_n];
			for (int i = 1; i < _n - 2; i++) {
				a[i] = A[i][i - 1];
			}
			for (int i = 0; i < _n - 2; i++) {
				v[i] = A[i][i];
			}
			for (int i = 0; i < _n - 3; i++) {
				u[i] = A[i][i + 1];
			}
			// Solves for the slopes at the interior points 1 to _n - 2; y2 is offset by one, so
			// y2[i - 1] is the slope at point i.
			Tridiag(a, v, u, b, y2, _n - 2);

			// The two end slopes are extrapolated from the first two and last two intervals.
			y1[0] = -y2[0] + 2 * deltaY[0];
			y1[0] += Math.Pow(deltaX[0] / deltaX[1], 2) * (y2[0] + y2[1] - 2 * deltaY[1]);
			y1[_n - 1] = -y2[_n - 3] + 2 * deltaY[_n - 2];
			y1[_n - 1] += Math.Pow(deltaX[_n - 2] / deltaX[_n - 3], 2) * (y2[_n - 4] + y2[_n - 3] - 2 * deltaY[_n - 3]);
			for (int i = 1; i < _n - 1; i++) {
				y1[i] = y2[i - 1];
			}

			this._a = new double[_n - 1];
			this._b = new double[_n - 1];
			this._c = new double[_n - 1];
			this._d = new double[_n - 1];
			for(int i = 0; i < _n - 1; i++) {
				this._a[i] = y[i];
				this._b[i] = y1[i];
				this._c[i] = (deltaY[i] - y1[i]) / deltaX[i];
				this._d[i] = (y1[i + 1] + y1[i] - 2 * deltaY[i]) / Math.Pow(deltaX[i], 2);
			}
		}

		#region Private methods

		/// <summary>
		/// Forward elimination followed by back substitution on the three diagonals; on a null
		/// array or a zero pivot it returns early, leaving u as it is.
		/// </summary>
		private static void Tridiag(double[] a, double[] b, double[] c, double[] r, double[] u, int n) {
			if(a == null || b == null || c == null || r == null || u == null) {
				return;
			}
			if(b[0] == 0) {
				return;
			}
			var g = new double[n];
			double bet = b[0];
			u[0] = r[0] / bet;
			for(int j = 1; j < n; j++) {
				g[j] = c[j - 1] / bet;
				bet = b[j] - a[j] * g[j];
				if(bet == 0) {
					return;
				}
				u[j] = (r[j] - a[j] * u[j - 1]) / bet;
			}
			for(int j = n - 2; j >= 0; j--) {
				u[j] -= (g[j + 1] * u[j + 1]);
			}
		}

		/// <summary>
		/// Uses g as a hint and returns it when z lies in that interval; otherwise it does a binary
		/// search over _x. A z equal to the last knot maps to the final interval _n - 2.
		/// </summary>
		private int Locate(double z, int g) {
			if(_x[g] <= z && z <= _x[g + 1]) {
				return g;
			}
			int i;
			if (z == _x[_n - 1]) {
				i = _n - 2;
			} else {
				int saveI = 0;
				i = _n - 1;
				while (i > saveI + 1) {
					int k = (saveI + i) / 2;
					if (z < _x[k]) {
						i = k;
					} else {
						saveI = k;
					}
				}
				i = saveI;
			}
			return i;
		}

		/// <summary>
		/// Nested form of a + b*t + c*t^2 + d*t^2*(x - x[i+1]), where t = x - x[i].
		/// </summary>
		private double Calculate(double x, int i) {
			var Result = _d[i] * (x - _x[i + 1]) + _c[i];
			Result = Result * (x - _x[i]) + _b[i];
			Result = Result * (x - _x[i]) + _a[i];
			return Result;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Interpolates
		/// </summary>
		/// <param name="setter">A function for saving new value.</param>
		/// <param name="startIndex">Start interpolation index.</param>
		/// <param name="length">Interpolation length.</param>
		public void Interpolate(Action<int, double> setter, int startIndex, int length) {
			// Starts the interval hint at 1, so Locate reads _x[2].
			int j = 1;
			for (int i = 0; i < length; i++) {
				// Evaluates at integer positions, so the support x values share units with sample
				// indices.
				int k = startIndex + i;
				int key = Locate(k, j);
				setter(startIndex + i, Calculate(k, key));
				j = key;
			}
		}
		#endregion

		#region Private fields.

		private readonly double[] _a;
		private readonly double[] _b;
		private readonly double[] _c;
		private readonly double[] _d;
		private readonly double[] _x;
		private readonly int _n;

		#endregion
	}
}
