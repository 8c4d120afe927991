/*
 * Finds peak locations by thresholding the signal, pairing each upward crossing with the next
 * downward crossing to form windows, and taking a maximum per window and a minimum between
 * windows. It then discards repeated or zero-width positions and returns the remaining maxima
 * locations, or null when there are too few crossings.
 */
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
	internal class PeakDetectorDiscovery
	{
		/// <summary>
		/// This method just implements point (3c) from the nim script
		/// 
		/// Note: Result will be unsorted as it took it from original nim script
		/// </summary>
		public int[] FindPeaks(double[] signal, double threshold, int indexZ = -1)
		{
			// A sample exactly at the threshold maps to 1, because a non-negative sign becomes 1,
			// so it counts as above.
			var binaryX = signal.Select(x => MathTool.Sign(x - threshold))
				.Select(x => x < 0.0 ? x : 1.0).ToArray();
			// Example: signal {0,5,0,5,0} with threshold 1 gives binaryX {-1,1,-1,1,-1} and
			// binaryV {0,1,-1,1,-1}, so upward crossings sit at 1 and 3 and downward crossings at
			// 2 and 4.
			var binaryV = binaryX.Select((x, i) => (i == 0) ? 0.0 : MathTool.Sign(x - binaryX[i - 1])).ToArray();

			var positiveSlopes = binaryX.Which((x, i) => { return binaryX[i] == 1.0 && binaryV[i] == 1.0; }).ToArray();
			var negativeSlopes = binaryX.Which((x, i) => { return binaryX[i] == -1.0 && binaryV[i] == -1.0; }).ToArray();

			// just for safety
			if (positiveSlopes.Length < 2 || negativeSlopes.Length < 2)
			{
				return null;
			}

			// Cut off so that that it always starts with a positive slope
			// and ends with a negative slope
			if (negativeSlopes.First() < positiveSlopes.First())
			{
				negativeSlopes = negativeSlopes.Skip(1).ToArray();
			}
			if (positiveSlopes.Last() > negativeSlopes.Last())
			{
				positiveSlopes = positiveSlopes.Take(positiveSlopes.Length - 1).ToArray();
			}

			// also just for safety
			if (positiveSlopes.Length < 2 || negativeSlopes.Length < 2)
			{
				return null;
			}

			// Crossings alternate, so after trimming both arrays are equally long; maximum i is
			// searched from up crossing i to down crossing i, both ends included.
			var maximaLocations = new int[positiveSlopes.Length];
			for (var i = 0; i < maximaLocations.Length; i++)
			{
				var tmpIndex = i;
				maximaLocations[i] = signal.WhichMax((x, index) => index >= positiveSlopes[tmpIndex] && index <= negativeSlopes[tmpIndex]);
			}
			// Minima lie between down crossing i and up crossing i+1, so there is one fewer of
			// them; in the example the only window is 2..3.
			var minimaLocations = new int[negativeSlopes.Length - 1];
			for (var i = 0; i < minimaLocations.Length; i++)
			{
				var tmpIndex = i;
				minimaLocations[i] = signal.WhichMin((x, index) => index >= negativeSlopes[tmpIndex] && index <= positiveSlopes[tmpIndex + 1]);
			}

			// Positions of every repeat after the first of a location; the union of both sets is
			// removed from maxima and minima alike.
			var duplicatedMaxima = (from indexed in maximaLocations.Select((x, i) => new { Index = i, Value = x })
									group indexed by indexed.Value
									into grp
									from indexed in grp.Skip(1)
									select indexed.Index);

			var duplicatedMinima = (from indexed in minimaLocations.Select((x, i) => new { Index = i, Value = x })
									group indexed by indexed.Value
									into grp
									from indexed in grp.Skip(1)
									select indexed.Index);

			var duplicatedIndices = duplicatedMaxima.Union(duplicatedMinima).ToArray();


			maximaLocations = maximaLocations.Where((x, i) => !duplicatedIndices.Contains(i)).ToArray();
			minimaLocations = minimaLocations.Where((x, i) => !duplicatedIndices.Contains(i)).ToArray();

			var tmpMinimaLocations = minimaLocations;
			// A maximum whose location is also a minimum spans no width and is dropped.
			var zeroWidthIndices = maximaLocations.Which(x => tmpMinimaLocations.Contains(x)).ToArray();

			maximaLocations = maximaLocations.Where((x, i) => !zeroWidthIndices.Contains(i)).ToArray();

			return maximaLocations;
		}
	}
}
