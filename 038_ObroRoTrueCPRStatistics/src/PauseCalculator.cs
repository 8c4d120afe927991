using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.TrueCPRStatistics
{
	/// <summary>
	/// Finds the pauses in chest compressions: the gaps between compression times (or the times
	/// that end a run of compressions), and the gaps from the start of a valid range to its first
	/// compression and from its last compression to the end of the range. Only the parts of a gap
	/// that lie inside a report interval (anywhere, if there are none) and outside every ROSC
	/// interval count.
	/// </summary>
	public static class PauseCalculator
	{
		/// <summary>
		/// Pauses longer than this are counted.
		/// </summary>
		public static readonly TimeSpan CountedPauseThreshold = TimeSpan.FromSeconds(10);

		/// <summary>
		/// Calculates the number of pauses longer than <see cref="CountedPauseThreshold"/> and the
		/// longest pause in seconds.
		/// </summary>
		/// <param name="compressionStarts">Times of the compressions.</param>
		/// <param name="compressionEnds">Times that end a run of compressions (e.g. shocks).</param>
		/// <param name="validRanges">Ranges of valid signal; pauses are looked for only inside them.</param>
		/// <param name="reportIntervals">Report intervals; when empty, the whole range counts.</param>
		/// <param name="roscIntervals">ROSC intervals; time inside them never counts as a pause.</param>
		/// <param name="pauseCount">Number of pauses longer than the threshold.</param>
		/// <param name="longestPauseSec">Length of the longest pause in seconds, 0 with no pause.</param>
		public static void Calculate(IEnumerable<DateTime> compressionStarts, IEnumerable<DateTime> compressionEnds,
			IEnumerable<Tuple<DateTime, DateTime>> validRanges, IEnumerable<Tuple<DateTime, DateTime>> reportIntervals,
			IEnumerable<Tuple<DateTime, DateTime>> roscIntervals, out int pauseCount, out double longestPauseSec)
		{
			var points = compressionStarts.Concat(compressionEnds).OrderBy(t => t).ToList();
			var reports = reportIntervals.ToList();
			var roscs = roscIntervals.ToList();

			pauseCount = 0;
			longestPauseSec = 0;

			foreach (var range in validRanges)
			{
				var inRange = points.Where(t => t >= range.Item1 && t <= range.Item2).ToList();

				var gapBounds = new List<DateTime> { range.Item1 };
				gapBounds.AddRange(inRange);
				gapBounds.Add(range.Item2);

				for (int i = 0; i + 1 < gapBounds.Count; i++)
				{
					foreach (var pause in CountedParts(gapBounds[i], gapBounds[i + 1], reports, roscs))
					{
						double seconds = (pause.Item2 - pause.Item1).TotalSeconds;
						if (seconds > longestPauseSec)
							longestPauseSec = seconds;
						if (pause.Item2 - pause.Item1 > CountedPauseThreshold)
							pauseCount++;
					}
				}
			}
		}

		/// <summary>
		/// The parts of the gap inside a report interval (the whole gap when there are none) less
		/// the ROSC intervals.
		/// </summary>
		static IEnumerable<Tuple<DateTime, DateTime>> CountedParts(DateTime start, DateTime end,
			IList<Tuple<DateTime, DateTime>> reportIntervals, IList<Tuple<DateTime, DateTime>> roscIntervals)
		{
			if (end <= start)
				yield break;

			var parts = reportIntervals.Count == 0
				? new List<Tuple<DateTime, DateTime>> { Tuple.Create(start, end) }
				: reportIntervals
					.Select(r => Tuple.Create(r.Item1 > start ? r.Item1 : start, r.Item2 < end ? r.Item2 : end))
					.Where(p => p.Item2 > p.Item1)
					.OrderBy(p => p.Item1)
					.ToList();

			foreach (var rosc in roscIntervals)
			{
				var remaining = new List<Tuple<DateTime, DateTime>>();
				foreach (var part in parts)
				{
					if (rosc.Item2 <= part.Item1 || rosc.Item1 >= part.Item2)
					{
						remaining.Add(part);
						continue;
					}
					if (rosc.Item1 > part.Item1)
						remaining.Add(Tuple.Create(part.Item1, rosc.Item1));
					if (rosc.Item2 < part.Item2)
						remaining.Add(Tuple.Create(rosc.Item2, part.Item2));
				}
				parts = remaining;
			}

			foreach (var part in parts)
				yield return part;
		}
	}
}
