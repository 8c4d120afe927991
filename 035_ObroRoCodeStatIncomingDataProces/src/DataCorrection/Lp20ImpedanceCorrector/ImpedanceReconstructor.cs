/*
 * Rebuilds the lead 246 waveform of a report. It goes from a 62.5 Hz sample rate to 65 Hz, and the
 * whole waveform is rewritten in place. The lead's stream segments are paired with region mappings
 * by start sample and count. The pairs are then checked and loaded from the COM stream. Start
 * samples are rescaled by 1.04 to the new rate. Repeated samples are smoothed. The gaps the
 * rescaling opens between chained segments are filled by linear prediction. Chained segments that
 * now touch are merged. Finally the samples are written back by reusing the existing segment and
 * mapping objects in order. ExpectedNumberOfSamples is set during resampling and must be ready
 * before gaps are interpolated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using ObroRo.CodeStatDataModel;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.SignalProcessing;
using ObroRo.CSS.ToolBox.SignalProcessing.LinearPrediction;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection.Lp20ImpedanceCorrector
{
  internal static class ImpedanceReconstructor
  {
    #region Parameters

    private const int ModelOrder = 50;

    private const double WindowRollOffParameter = 1.5;

    private const int MinSegmentLength = 80;

    private const int SamplesPerSegment = 312;

    private const int SamplesPerGap = 1;

    private const int OriginalSampleRateMilliHz = 62500;

    private const int NewSampleRateMilliHz = 65000;

    private const double ResamplingRatio = (double)NewSampleRateMilliHz / OriginalSampleRateMilliHz;  // 1.04

    /// <summary>
    /// Region number given to padding segments that take up leftover segment and mapping objects
    /// after merging.
    /// </summary>
    private const short HiddenRegion = Int16.MinValue;

    /// <summary>
    /// A one-sample waveform holding the invalid-sample value, written for each padding segment.
    /// </summary>
    private static readonly short[] EmptyWaveform = { Constants.WaveformSampleValueInvalid };

    #endregion

    #region IR Data Classes

    /// <summary>
    /// Joins one stream segment to its region mapping. NextSegment is set only when the following
    /// segment of the same region starts right after this one. ExpectedNumberOfSamples is the
    /// length this segment should reach after resampling.
    /// </summary>
    private class WaveformSegment
    {
      public IRegionMapping OriginalRegionMapping { get; set; }

      public ISegment OriginalPdoSegment { get; set; }

      public int StartSample { get; set; }

      public short RegionNumber { get; set; }

      public short[] Samples { get; set; }

      public WaveformSegment NextSegment { get; set; }

      public int ExpectedNumberOfSamples { get; set; }
    }

    #endregion

    /// <summary>
    /// Returns false without changing anything if the lead is missing, has another rate, or fails
    /// selection. SampleRate is only changed after selection succeeds.
    /// </summary>
    public static bool ReconstructWaveform(IReport report)
    {
      IWaveform waveform;
      if (!report.Waveforms().FindLead(246, out waveform))
      {
        return false;
      }

      if (waveform == null || waveform.SampleRate != OriginalSampleRateMilliHz)
      {
        return false;
      }

      var mappings = report.RegionMappings()
        .Cast<IRegionMapping>()
        .Where(rm => rm.LeadID == 246)
        .ToArray();

      WaveformSegment[] segments;
      if (!SelectSegments(waveform, mappings, out segments))
      {
        return false;
      }

      waveform.SampleRate = NewSampleRateMilliHz;
      ResampleSegments(segments);

      SmoothDuplicatingSamples(segments);
      InterpolateGaps(segments);

      SaveWaveform(waveform, mappings, segments, report.PowerOnDateTime);

      return true;
    }

    private static bool SelectSegments(IWaveform waveform, IEnumerable<IRegionMapping> mappings, out WaveformSegment[] segments)
    {
      // The join keys are (start sample, sample count), so a segment pairs only with a mapping
      // that covers exactly the same span. Pairs are ordered by region, then by position.
      segments =
        waveform.Segments().Cast<ISegment>()
          .Join(mappings,
            s => new { Key = s.AbsoluteSample, Num = s.NumberOfSamples },
            r => new { Key = r.StartSample, Num = r.NumberOfSamples},
            (s, r) => new { PdoSegment = s, PdoRegionMapping = r})
          .OrderBy(c => c.PdoRegionMapping.RegionNumber)
          .ThenBy(c => c.PdoSegment.AbsoluteSample)
          .Select(c => new WaveformSegment
            {
              StartSample = c.PdoRegionMapping.StartSample,
              RegionNumber = c.PdoRegionMapping.RegionNumber,
              OriginalPdoSegment = c.PdoSegment,
              OriginalRegionMapping = c.PdoRegionMapping
            })
          .ToArray();

      // Fails if any segment or mapping for the lead was left unpaired.
      if (waveform.Segments().Cast<ISegment>().Except(from s in segments
                                                     select s.OriginalPdoSegment).Any()
          ||
          mappings.Except(from r in segments
                          select r.OriginalRegionMapping).Any())
      {
        return false;
      }

      for (var i = 0; i < segments.Length - 1; i++)
      {
        var currSegment = segments[i];
        // Chained segments are one sample apart. For example, a segment starting at 0 with 312
        // samples expects its successor at 313.
        var expectedNextSegmentStartSample = currSegment.StartSample + currSegment.OriginalRegionMapping.NumberOfSamples + 1;
        var nextSegment = segments[i + 1];
        if (nextSegment.StartSample == expectedNextSegmentStartSample
          && currSegment.RegionNumber == nextSegment.RegionNumber)
        {
          currSegment.NextSegment = nextSegment;
        }
      }

      // Rejects the data if any mapping exceeds 312 samples. It also rejects it if no full
      // 312-sample segment has a chained successor, or if any segment does not hold exactly 2
      // bytes per sample.
      if (segments.Any(s => s.OriginalRegionMapping.NumberOfSamples > SamplesPerSegment)
          || segments.All(s => s.OriginalRegionMapping.NumberOfSamples != SamplesPerSegment || s.NextSegment == null)
          || segments.Any(s => s.OriginalPdoSegment.LengthInBytes != 2 * s.OriginalPdoSegment.NumberOfSamples))
      {
        return false;
      }

      // Samples are read only after all checks have passed.
      var stream = (IStream)waveform.Stream();
      foreach (var segment in segments)
      {
        LoadSegmentWaveform(stream, segment);
      }

      return true;
    }

    private static void ResampleSegments(IEnumerable<WaveformSegment> segments)
    {
      foreach (var segment in segments)
      {
        // For example, 313 × 1.04 = 325.52, which rounds to 326.
        segment.StartSample = (int)Math.Round(segment.StartSample*ResamplingRatio);
      }

      foreach (var segment in segments)
      {
        if (segment.NextSegment != null)
        {
          // The distance between rescaled starts, which includes the former one-sample gap. For
          // example, starts of 0 and 326 give 326, against 312 loaded samples, leaving a gap of
          // 14.
          segment.ExpectedNumberOfSamples = segment.NextSegment.StartSample - segment.StartSample;
        }
        else
        {
          // The last segment of a chain keeps its original count, so no gap is filled after it.
          segment.ExpectedNumberOfSamples = segment.OriginalRegionMapping.NumberOfSamples;
        }
      }
    }

    private static void LoadSegmentWaveform(IStream stream, WaveformSegment segment)
    {
      ComStreamHelper.SeekToPositionFromBeginning(stream, segment.OriginalPdoSegment.StreamPosition);

      var bytes = new byte[segment.OriginalPdoSegment.LengthInBytes];
      ComStreamHelper.ReadEx(stream, bytes);

      segment.Samples = BinaryDataConverter.UnpackInt16LittleEndianFromBinary(bytes);
    }

    #region Low-level processing

    private static void SmoothDuplicatingSamples(IEnumerable<WaveformSegment> segments)
    {
      segments.ForEach(SmoothDuplicatingSamples);
    }

    private static void SmoothDuplicatingSamples(WaveformSegment segment)
    {
      segment.Samples = DuplicatedSamplesSmoother.SmoothDuplicates(segment.Samples);
    }

    private static void InterpolateGaps(IEnumerable<WaveformSegment> segments)
    {
      // Only chained segments shorter than their expected length take part. Each gets exactly the
      // missing number of samples.
      var batch =
        (from segment in segments.Where(s => s.NextSegment != null)
         let gapLength = segment.ExpectedNumberOfSamples - segment.Samples.Length
         where gapLength > 0
         select new {segment, gapLength})
          .Select(c => new
            {
              Segment = c.segment,
              LeftWaveform = c.segment.Samples,
              RightWaveform = c.segment.NextSegment.Samples,
              GapLength = c.gapLength
            })
          .ToArray();

      var interpolator = new LinearPredictor(
        new BurgsResolver(ModelOrder, MinSegmentLength, new StraightLineResolver()),
        new CrossFadingCombiner(WindowRollOffParameter));

      // RightWaveform was captured before the parallel pass. Array.Resize then gives each segment
      // a new array, so every item predicts from its neighbour's unextended samples and writes
      // only its own segment.
      batch.AsParallel().ForAll(s =>
        {
          var leftWaveform = s.LeftWaveform.Select(x => (double)x).ToArray();
          var rightWaveform = s.RightWaveform.Select(x => (double)x).ToArray();
          // Takes the GapLength values that come after the left waveform's length in the predictor
          // output, converted back to shorts.
          var interpolated = interpolator
            .Interpolate(leftWaveform, rightWaveform, s.GapLength)
            .Skip(leftWaveform.Length)
            .Take(s.GapLength)
            .Select(Utils.DoubleToShortSample)
            .ToArray();

          var bytes = s.Segment.Samples;
          var oldLength = bytes.Length;
          Array.Resize(ref bytes, oldLength + interpolated.Length);
          interpolated.CopyTo(bytes, oldLength);

          s.Segment.Samples = bytes;
        });
    }

    #endregion

    #region Save

    private static void SaveWaveform(IWaveform waveform, IEnumerable<IRegionMapping> mappings,
      IEnumerable<WaveformSegment> segments, DateTime pdoPowerOnDateTime)
    {
      var list = segments.ToList();
      var waveformSize = 0;
      // After a merge, i stays the same, so a whole chain of touching segments folds into one.
      // waveformSize tracks the furthest sample end seen so far.
      for (var i = 0; i < list.Count - 1;)
      {
        var s1 = list[i];
        var s2 = list[i + 1];
        if (TryMergeSegments(s1, s2))
        {
          list.RemoveAt(i + 1);
        }
        else
        {
          ++i;
        }

        waveformSize = Math.Max(waveformSize, s1.StartSample + s1.Samples.Length);
      }

      // The loop never reaches the final list entry as s1, so its end is measured here.
      if (list.Count > 0)
      {
        var last = list[list.Count - 1];
        waveformSize = Math.Max(waveformSize, last.StartSample + last.Samples.Length);
      }

      // The stream is rebuilt from position zero. StreamLength is reset and then added to by each
      // saved segment.
      waveform.ResetStream();
      var stream = (IStream)waveform.Stream();

      ComStreamHelper.SeekToBeginning(stream);
      var streamPosition = 0;

      waveform.StreamLength = 0;

      // The existing mapping and segment objects are handed out front to back, matched to the
      // merged segments in start order. Sequence numbers begin at 1.
      var unsavedPdoMappings = mappings.ToList();
      var unsavedPdoSegments = waveform.Segments().Cast<ISegment>().ToList();
      short sequence = 1;
      foreach (var segment in list.OrderBy(s => s.StartSample))
      {
        SaveSegment(waveform, stream,
          ref streamPosition, segment,
          pdoPowerOnDateTime, unsavedPdoMappings, unsavedPdoSegments,
          ref sequence);
      }

      // Each save removes one item from both lists, so different leftover counts mean the inputs
      // did not match one to one.
      if (unsavedPdoMappings.Count != unsavedPdoSegments.Count)
      {
        throw new Exception();
      }

      // Each leftover pair becomes a one-sample hidden segment placed after the waveform end. For
      // example, 10 originals merged into 4 leave 6 hidden segments.
      while (unsavedPdoMappings.Count > 0)
      {
        var hiddenSegment = new WaveformSegment
          {
            StartSample = waveformSize,
            RegionNumber = HiddenRegion,
            Samples = EmptyWaveform,
            ExpectedNumberOfSamples = EmptyWaveform.Length,
            NextSegment = null,
          };
        waveformSize += hiddenSegment.Samples.Length;

        SaveSegment(waveform, stream,
          ref streamPosition, hiddenSegment,
          pdoPowerOnDateTime, unsavedPdoMappings, unsavedPdoSegments,
          ref sequence);
      }

      stream.Commit(0);
    }

    private static bool TryMergeSegments(WaveformSegment s1, WaveformSegment s2)
    {
      // Merges only when s2 is s1's chained successor and starts exactly where s1's samples, now
      // including the interpolated ones, end.
      if (!ReferenceEquals(s1.NextSegment, s2) || s2.StartSample - s1.StartSample != s1.Samples.Length)
      {
        return false;
      }

      // The merged ExpectedNumberOfSamples is the sum of both, and s1 inherits s2's successor so
      // further merging can continue.
      var mergedSamples = new short[s1.Samples.Length + s2.Samples.Length];
      s1.Samples.CopyTo(mergedSamples, 0);
      s2.Samples.CopyTo(mergedSamples, s1.Samples.Length);
      s1.Samples = mergedSamples;
      s1.ExpectedNumberOfSamples += s2.ExpectedNumberOfSamples;
      s1.NextSegment = s2.NextSegment;

      return true;
    }

    private static void SaveSegment(IWaveform waveform, IStream stream,
      ref int streamPosition,
      WaveformSegment segment, DateTime pdoPowerOnDateTime,
      IList<IRegionMapping> unsavedPdoMappings, IList<ISegment> unsavedPdoSegments,
      ref short sequence)
    {
      // Both lists are consumed from the front, so object reuse follows list order.
      var pdoSegment = unsavedPdoSegments.Dequeue();
      var pdoMapping = unsavedPdoMappings.Dequeue();
      pdoMapping.StartSample = pdoSegment.AbsoluteSample = segment.StartSample;
      pdoMapping.NumberOfSamples = pdoSegment.NumberOfSamples = segment.Samples.Length;
      pdoSegment.LengthInBytes = pdoSegment.NumberOfSamples*2;
      pdoMapping.RegionNumber = segment.RegionNumber;
      // StreamPosition is the byte offset before this segment's samples are written.
      pdoSegment.StreamPosition = streamPosition;
      pdoMapping.Sequence = sequence++;

      streamPosition += WriteSamples(stream, segment.Samples);
      waveform.StreamLength += pdoSegment.LengthInBytes;

      UpdateStartEndDateTimes(pdoPowerOnDateTime, pdoSegment);
    }

    /// <summary>
    /// Removes and returns the first item. It throws if the list is empty.
    /// </summary>
    private static TItem Dequeue<TItem>(this IList<TItem> list)
    {
      var item = list[0];
      list.RemoveAt(0);

      return item;
    }

    private static int WriteSamples(IStream stream, IEnumerable<short> samples)
    {
      var bytes = samples.SelectMany(GetSampleBytes).ToArray();
      // Samples are written as 2 bytes each, in the little-endian order used when loading.
      stream.Write(bytes, bytes.Length, IntPtr.Zero);

      return bytes.Length;
    }

    private static IEnumerable<byte> GetSampleBytes(short sample)
    {
      // Low byte first, then high byte.
      yield return (byte)(sample & 0xFF);
      yield return (byte)(sample >> 8);
    }

    private static void UpdateStartEndDateTimes(DateTime pdoPowerOnDateTime, ISegment pdoSegment)
    {
      pdoSegment.StartDate = pdoPowerOnDateTime + SampleNumberToTimeShift(pdoSegment.AbsoluteSample);
      // The end date is the time of the segment's last sample, hence the −1.
      pdoSegment.EndDate = pdoPowerOnDateTime + SampleNumberToTimeShift(pdoSegment.AbsoluteSample + pdoSegment.NumberOfSamples - 1);
    }

    private static TimeSpan SampleNumberToTimeShift(int sn)
    {
      // 65 samples per second, matching the new rate. For example, sample 130 maps to 2 seconds
      // after power-on.
      return TimeSpan.FromSeconds(sn/65d);
    }

    #endregion

  }
}
