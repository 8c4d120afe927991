using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Signal;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;

namespace ObroRo.CodeStat.CprAnalysis.Entities
{
	/// <summary>
	/// Represents a continuous wave for analysis.  This is a very general container class.
	/// </summary>
	public class ContinuousWave
	{
		/// <summary>
		/// The raw waveform contained in the class.
		/// </summary>
		private short[] _rawWave = new short[0];

		/// <summary>
		/// The raw waveform after gap compensation has been applied
		/// </summary>
		public IList<short> RawWave { get { return _rawWave; } }

		/// <summary>
		/// The power on date time from the device relative to the first sample
		/// </summary>
		public DateTime PowerOnDeviceTime { get; private set; }

		/// <summary>
		/// The number of samples per second
		/// </summary>
		public double SampleRate { get; private set; }

		/// <summary>
		/// The scale factor to be applied to each sample.
		/// </summary>
		public double ScaleFactor { get; private set; }

		/// <summary>
		/// The model of the device that aquired the wave.
		/// </summary>
		public string DeviceModel { get; private set; }

		/// <summary>
		/// The intervals that are valid for analysis.
		/// </summary>
		public IEnumerable<SampleInterval> ValidIntervals { get; private set; }

		/// <summary>
		/// Uses the device clock to compute a device time for any given index.
		/// </summary>
		/// <param name="index">The index of the waveform sample</param>
		/// <returns>The date/time of the sample</returns>
		public DateTime IndexToDeviceTime(int index)
		{
			// For example, index 500 at 250 samples per second gives PowerOnDeviceTime plus 2 s. A
			// SampleRate of 0 makes TimeSpan.FromSeconds throw.
			var elapsedSeconds = index / SampleRate;
			var elapsedTimeSpan = TimeSpan.FromSeconds(elapsedSeconds);
			return PowerOnDeviceTime + elapsedTimeSpan;
		}

		/// <summary>
		/// The number of additional samples to analyze for interpolation
		/// </summary>
		private const int SplineLength = 4;

		/// <summary>
		/// Modifies the raw wave sample list by interpolation and returns the actual gaps that were interpolated as intervals.
		/// </summary>
		/// <param name="widestGap">The widest gap to interpolate; wider gaps are not interpolated</param>
		/// <returns>The interpolated gaps</returns>
		public IEnumerable<SampleInterval> Interpolate(int widestGap)
		{
			// Adjacent or overlapping intervals give gaps of zero or negative length, which are
			// skipped, as are gaps wider than widestGap. The array fixes the set of gaps before
			// ValidIntervals is replaced.
			var gaps = (from v in FindGaps(ValidIntervals).Where(v => v.SampleCount > 0 && v.SampleCount <= widestGap) select v).ToArray();
			foreach (var gap in gaps)
			{
				// Gaps are merged only after the loop, so calibration points come from the
				// original valid intervals and never from a gap filled earlier in the loop.
				var masterPoints = CreateCalibrationPoints(_rawWave, ValidIntervals, gap);
				var masterSpline = new Spline(masterPoints);
				masterSpline.Interpolate(RawSetter, (int)gap.StartSample, (int)gap.SampleCount);
			}
			// Filled gaps become valid, so neighbouring intervals coalesce. For example, [0..99]
			// and [110..199] with gap [100..109] become [0..199].
			ValidIntervals = MergeIntervals(ValidIntervals, gaps);
			return gaps;
		}

		internal ContinuousWave(string deviceModel, double sampleRate, double scaleFactor, DateTime powerOnDeviceTime, IEnumerable<IWaveformSegment> waveSegmentList, IEnumerable<SampleInterval> validIntervals)
		{
			DeviceModel = deviceModel;
			SampleRate = sampleRate;
			ScaleFactor = scaleFactor;
			PowerOnDeviceTime = powerOnDeviceTime;
			ValidIntervals = validIntervals;
			Init(waveSegmentList);
		}

		protected void Init(IEnumerable<IWaveformSegment> waveSegmentList)
		{
			// The segment with the largest start sets the initial length. An earlier, longer
			// segment grows the array in Append. Samples that no segment covers stay 0, and
			// overlapping segments are overwritten in start order.
			waveSegmentList = waveSegmentList.OrderBy(v => v.Interval.StartSample);
			var end = waveSegmentList.LastOrDefault();
			var fullLen = end == null ? 0 : end.Interval.StartSample + end.Interval.SampleCount;
			_rawWave = new short[fullLen];
			foreach (var waveSegment in waveSegmentList)
			{
				Append(waveSegment);
			}
		}

		private void Append(IWaveformSegment segment)
		{
			var requiredLen = segment.Interval.StartSample + segment.Interval.SampleCount;
			if (requiredLen > _rawWave.Length)
			{
				// Needs to grow
				var newArray = new short[requiredLen];
				Array.Copy(_rawWave, newArray, _rawWave.Length);
				_rawWave = newArray;
			}
			for (var i = 0; i < segment.Interval.SampleCount; i++)
			{
				_rawWave[i + segment.Interval.StartSample] = segment.Samples[i];
			}
		}

		private static IEnumerable<SampleInterval> FindGaps(IEnumerable<SampleInterval> validIntervals)
		{
			if (validIntervals.Count() < 2)
			{
				// No gaps found by definition
				return new SampleInterval[0];
			}
			// EndSample is treated as the last sample inside an interval. For example, a ending at
			// 99 and b starting at 110 give a gap starting at 100 with 10 samples. The intervals
			// must be in ascending order.
			return (validIntervals.Zip(validIntervals.Skip(1), (a, b) => (new SampleInterval(a.EndSample + 1, b.StartSample - a.EndSample - 1))));
		}

		private static IEnumerable<SampleInterval> MergeIntervals(IEnumerable<SampleInterval> left, IEnumerable<SampleInterval> right)
		{
			// Pushing in descending order leaves the smallest start on top, so pops come out in
			// ascending order.
			var interim = new Stack<SampleInterval>((from v in left.Concat(right) orderby v.StartSample descending select v));
			if (interim.Count() == 0)
			{
				return new SampleInterval[0];
			}
			var output = new List<SampleInterval>();
			var interval = interim.Pop();
			while (interim.Count() > 0)
			{
				var s = interim.Pop();
				// Touching intervals join as well as overlapping ones. For example, [0..99] and
				// [100..149] become [0..149].
				if (interval.EndSample + 1 >= s.StartSample)
				{
					// The are connected!
					var connectedEnd = interval.EndSample > s.EndSample ? interval.EndSample : s.EndSample;
					interval = new SampleInterval(interval.StartSample, connectedEnd + 1 - interval.StartSample);
				}
				else
				{
					output.Add(interval);
					interval = s;
				}
			}
			output.Add(interval);
			return output;
		}

		private void RawSetter(int index, double value)
		{
			// Spline overshoot saturates at the short limits instead of wrapping on the cast.
			var rounded = Math.Round(value, MidpointRounding.AwayFromZero);
			if (rounded < short.MinValue) { rounded = short.MinValue; }
			if (rounded > short.MaxValue) { rounded = short.MaxValue; }
			_rawWave[index] = (short)rounded;
		}

		private static IEnumerable<KeyValuePair<double, double>> CreateCalibrationPoints(short[] samples, IEnumerable<SampleInterval> validIntervals, SampleInterval gap)
		{
			// Two points are taken on each side of the gap, giving the spline at least four
			// points.
			var pointMinimum = 2;
			if (pointMinimum < 2) { pointMinimum = 2; }
			var left = ScanValidPoints(samples, validIntervals, gap.StartSample, true, pointMinimum);
			// The right-hand scan starts from the last sample of the gap.
			var right = ScanValidPoints(samples, validIntervals, gap.StartSample + gap.SampleCount - 1, false, pointMinimum);
			return left.Concat(right);
		}

		/// <summary>
		/// Collects count points walking away from index through the nearest valid intervals. When
		/// no interval remains, the last value is repeated one step further out, or 0 if nothing
		/// was found. This means exactly count points are always returned.
		/// </summary>
		private static IEnumerable<KeyValuePair<double, double>> ScanValidPoints(short[] samples, IEnumerable<SampleInterval> validIntervals, long index, bool scanLeft, int count)
		{
			var pointList = new List<KeyValuePair<double, double>>();
			var currentIndex = index;
			var increment = scanLeft ? -1 : 1;
			while (pointList.Count < count)
			{
				SampleInterval origin;
				if (FindNextValidInterval(validIntervals, currentIndex, scanLeft, out origin))
				{
					var len = origin.SampleCount;
					// Scanning left starts from the interval's last sample, and scanning right
					// from its first.
					var i = scanLeft ? origin.SampleCount - 1 : 0;
					var j = origin.StartSample + i;
					while ((len > 0) && (pointList.Count < count))
					{
						KeyValuePair<double, double> newPoint = new KeyValuePair<double, double>(j, samples[j]);
						pointList.Add(newPoint);
						len--;
						currentIndex += increment;
						j += increment;
					}
				}
				else
				{
					var newIndex = currentIndex + increment;
					var value = pointList.Count > 0 ? pointList.Last().Value : 0;
					KeyValuePair<double, double> newPoint = new KeyValuePair<double, double>(newIndex, value);
					pointList.Add(newPoint);
					currentIndex += increment;
				}
			}
			// Points are returned in ascending index order; left-hand scans collect them in
			// descending order.
			return (from a in pointList orderby a.Key select a).ToArray();
		}

		/// <summary>
		/// Returns the nearest non-empty interval whose start lies strictly before or strictly
		/// after index. The interval may still contain index.
		/// </summary>
		private static bool FindNextValidInterval(IEnumerable<SampleInterval> validIntervals, long index, bool scanLeft, out SampleInterval interval)
		{
			// Filter null intervals
			validIntervals = validIntervals.Where(v => v.SampleCount > 0);
			// Order
			validIntervals = scanLeft
				? validIntervals.OrderByDescending(v => v.StartSample)
				: validIntervals.OrderBy(v => v.StartSample);
			// Find
			foreach (var v in validIntervals)
			{
				if (scanLeft && (v.StartSample < index))
				{
					interval = v;
					return true;
				}
				else if (!scanLeft && (v.StartSample > index))
				{
					interval = v;
					return true;
				}
			}
			interval = default(SampleInterval);
			return false;
		}
	}
}
