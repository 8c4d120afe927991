using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using IStream = ObroRo.Interop.CaseAndDeviceFile.IStream;

namespace ObroRo.TrueCPRStatistics
{
	/// <summary>
	/// Reads raw data (waveform samples, status records) out of a device episode report.
	/// </summary>
	public static class DeviceEpisodeUtilities
	{
		/// <summary>STREAM_SEEK_SET: the seek offset counts from the start of the stream.</summary>
		const uint StreamSeekSet = 0;

		/// <summary>
		/// Reads up to buffer.Length bytes of the data that starts at streamOffset in the stream and
		/// is streamLength bytes long, beginning at byte position of that data. Reading stops at the
		/// end of the data; bytesRead tells how many bytes were read.
		/// </summary>
		public static void ReadFromStream(IStream stream, uint streamOffset, uint streamLength, byte[] buffer, uint position, out uint bytesRead)
		{
			bytesRead = 0;
			if (position >= streamLength || buffer.Length == 0)
				return;

			uint count = (uint)Math.Min(buffer.Length, streamLength - position);
			var newPosition = new ObroRo.Interop.CaseAndDeviceFile._ULARGE_INTEGER();
			stream.RemoteSeek(new ObroRo.Interop.CaseAndDeviceFile._LARGE_INTEGER { QuadPart = (long)streamOffset + position }, StreamSeekSet, ref newPosition);
			stream.RemoteRead(ref buffer[0], count, ref bytesRead);
		}

		/// <summary>
		/// Reads the samples of a lead from sample 0 to the last sample of its last segment. Samples
		/// that no segment holds are filled with noData (one value's bytes). The sample rate is in
		/// samples per second; valueSize is the size of one sample in bytes. A report without the
		/// lead gives an empty array.
		/// </summary>
		public static byte[] ReadWholeWaveform(IReport report, TrueCPRLeadId leadId, out double sampleRate, out short valueSize, byte[] noData)
		{
			IWaveform waveform;
			if (!report.Waveforms().FindLead((short)leadId, out waveform))
			{
				sampleRate = 0;
				valueSize = 0;
				return new byte[0];
			}

			sampleRate = waveform.SampleRate / 1000.0;
			valueSize = waveform.SampleSize;

			var segments = waveform.Segments().Cast<ISegment>().ToList();
			long sampleCount = segments.Count == 0 ? 0 : segments.Max(s => (long)s.AbsoluteSample + s.NumberOfSamples);
			return ReadSamples(waveform, segments, 0, sampleCount, noData);
		}

		/// <summary>
		/// Reads the samples of a lead whose times fall between begin and end. Sample times are taken
		/// from the start time of the segments; the samples before the first segment are timed from
		/// the first segment, and samples no segment holds are filled with fillWith. A report without
		/// the lead, or a range that holds no sample, gives an empty array.
		/// </summary>
		public static byte[] ReadLeadStreamData(IReport report, TrueCPRLeadId leadId, DateTime begin, DateTime end, byte[] fillWith)
		{
			IWaveform waveform;
			if (!report.Waveforms().FindLead((short)leadId, out waveform))
				return new byte[0];

			var segments = waveform.Segments().Cast<ISegment>().OrderBy(s => s.AbsoluteSample).ToList();
			if (segments.Count == 0 || waveform.SampleRate <= 0)
				return new byte[0];

			double sampleRate = waveform.SampleRate / 1000.0;
			ISegment first = segments[0];
			DateTime sampleZeroTime = first.StartDate.AddSeconds(-first.AbsoluteSample / sampleRate);

			long firstSample = Math.Max(0, (long)Math.Ceiling((begin - sampleZeroTime).TotalSeconds * sampleRate));
			long lastSample = (long)Math.Floor((end - sampleZeroTime).TotalSeconds * sampleRate);
			if (lastSample < firstSample)
				return new byte[0];

			return ReadSamples(waveform, segments, firstSample, lastSample + 1, fillWith);
		}

		/// <summary>
		/// Reads the samples [firstSample, endSample) of the waveform from its stream, filling the
		/// samples that no segment holds with fill.
		/// </summary>
		static byte[] ReadSamples(IWaveform waveform, IList<ISegment> segments, long firstSample, long endSample, byte[] fill)
		{
			int sampleSize = waveform.SampleSize;
			var result = new byte[(endSample - firstSample) * sampleSize];
			for (int i = 0; i < result.Length; i++)
				result[i] = fill[i % fill.Length];

			if (result.Length == 0)
				return result;

			var stream = (IStream)waveform.Stream();
			foreach (ISegment segment in segments)
			{
				long from = Math.Max(firstSample, segment.AbsoluteSample);
				long to = Math.Min(endSample, (long)segment.AbsoluteSample + segment.NumberOfSamples);
				if (to <= from)
					continue;

				var buffer = new byte[(to - from) * sampleSize];
				uint bytesRead;
				ReadFromStream(stream, (uint)segment.StreamPosition, (uint)segment.LengthInBytes, buffer,
					(uint)((from - segment.AbsoluteSample) * sampleSize), out bytesRead);
				Array.Copy(buffer, 0, result, (from - firstSample) * sampleSize, bytesRead);
			}

			return result;
		}
	}
}
