using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.SignalProcessing
{
    /// <summary>Cross-fading between two waveforms overlapping by a given number of samples.</summary>
    /// <remarks>Implementation hints and patterns: http://www.iplab.ri.umk.pl/uploads/1/5/5/2/15520924/final_edited.pdf, sec. 6.2.</remarks>
	public class CrossFadingCombiner : IWaveformCombiner
	{
        /// <summary>The given cross-fading window roll-off coefficient.</summary>
        private readonly double _windowRollOff;

        /// <summary>C-tor</summary>
        /// <param name="windowRollOff">Cross-fading window roll-off</param>
		public CrossFadingCombiner(double windowRollOff)
		{
            // A positive roll-off makes Math.Pow(0, r) equal 0, so the left weight runs exactly
            // from 1 to 0.
            if (windowRollOff <= 0) throw new ArgumentOutOfRangeException("windowRollOff", NonLocalizableStrings.CrossFadindCombinerRollOffIsTooSmall);
			_windowRollOff = windowRollOff;
		}

		/// <summary>Combines the given waveform entire segments by cross-fading them.</summary>
		public double[] CombineWaveforms(double[] leftWf, double[] rightWf, int overlapingSamples)
		{
			// Check the arguments
			if (leftWf.Length < overlapingSamples || rightWf.Length < overlapingSamples) throw new ArgumentException(NonLocalizableStrings.CrossFadindCombinerSegmentIsTooShort);

			// Put the signals together (ToArray is intentional to immediately-process the sequences).
            return leftWf.Take(leftWf.Length - overlapingSamples)
                .Concat(CombineEntireSegments(leftWf.Skip(leftWf.Length - overlapingSamples), rightWf.Take(overlapingSamples), overlapingSamples))
                .Concat(rightWf.Skip(overlapingSamples)).ToArray();
        }

        /// <summary>Combines the given waveform entire segments by cross-fading them.</summary>
        /// <returns>The combined segment(s).</returns>
        private IEnumerable<double> CombineEntireSegments(IEnumerable<double> left, IEnumerable<double> right, int n)
        {
            // After the length check both inputs hold exactly n items, so Zip drops none. The
            // result has leftLength + rightLength - n samples; for example 5 and 4 with overlap 2
            // give 7.
            using (var enumerator = left.Zip(right, (l, r) => new { Left = l, Right = r }).GetEnumerator())
            {
                for (var i = 0; enumerator.MoveNext(); i++)
                {
                    var item = enumerator.Current;
                    // The right sample gets the complement, so the two weights always sum to 1.
                    var xrw = GetRollOffCoefficient(i, n);
                    yield return item.Left * xrw + item.Right * (1 - xrw);
                }
            }
        }

        /// <summary>Returns the current roll-off coefficient.</summary>
        private double GetRollOffCoefficient(int i, int overlapingSamples)
        {
            // Maps i onto 0..1, using 0.5 when n is 1 so both sides weigh equally. Example with
            // n=5 and roll-off 2: the left weights are 1, 0.875, 0.5, 0.125, 0.
            var f = overlapingSamples > 1 ? (double)i / (overlapingSamples - 1) : 0.5;
            return f <= 0.5 ? 1 - Math.Pow(2 * f, _windowRollOff) / 2 : Math.Pow(2 - 2 * f, _windowRollOff) / 2;
        }
	}
}
