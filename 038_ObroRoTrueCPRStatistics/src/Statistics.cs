/*
 * Turns a TrueCPR report into chest compression statistics and formats them for a report.
 * AttachPDO stores the episode and clears every result. Calculate then runs DetectCompressions,
 * which reads the depth, force, optional chest height and status flag data and builds the
 * compression list, followed by CalculateStatistics and CalculatePauses, which fill the counters
 * and durations. IsCalculated makes Calculate do nothing more until AttachPDO is called again.
 * Depths are kept raw and scaled on read by the factor chosen through DepthMeasureUnits, so
 * changing units needs no recalculation. Feature flags and the pause threshold are read once, from
 * the configuration service, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Discovery.LogParser;
using ObroRo.Interop.LifenetInterfaceDefs;
using Common.FeatureKey.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.TrueCPRStatistics
{
	#region Domain Types

  /**
    * High level feature generation statistics.
    *
    * @seealso Statistics
    */
  [ProgId("RS10v1TrueCPRStatistics.TrueCPRStatistics")]
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("CB429FA2-E566-4B88-8EBA-5013121F32FB")]
  [ComDefaultInterface(typeof(Abstract.ITrueCPRStatistics))]
  public class Statistics : Abstract.ITrueCPRStatistics
	{
		#region Compression Detection Constants

		/// <summary>
		/// Scale applied to raw depth values for centimetres; a raw value of 500 reads as 5.0.
		/// </summary>
		const double DepthFactorCm = 0.01;

		/// <summary>
		/// Scale for inches, equal to 0.01 / 2.54; a raw value of 500 reads as about 1.97.
		/// </summary>
		const double DepthFactorInches = 0.003937007874015748;

		const double DepthThresholdCm = 1.0;


		/// <summary>
		/// Raw depth a sample must exceed to mark the start of the first compression; with the
		/// centimetre factor, 100 corresponds to 1.0.
		/// </summary>
		const double DepthThreshold = 100.0;

		/// <summary>
		/// Gap between consecutive compression peaks, converted to samples, beyond which a
		/// compression counts as the first after a three second pause and gets no rate from the
		/// interval before it.
		/// </summary>
		const double CompressionEndThreshold = 3.0; // seconds

		#endregion

		#region Statistics Members

		/// <summary>
		/// Set by AttachPDO and dereferenced by DetectCompressions, so AttachPDO must be called
		/// before Calculate.
		/// </summary>
		IDeviceEpisode _episode;

		/// <summary>
		/// Compressions in the order their peaks were found. Entries are read, modified and written
		/// back by index rather than changed in place.
		/// </summary>
		readonly List<Compression> _compressions = new List<Compression> ();

		/// <summary>
		/// Makes DetectCompressions run once per attached episode; ClearStatistics resets it.
		/// </summary>
		bool _areCompressionsDetected;
		/// <summary>
		/// Centimetres until DepthMeasureUnits is set.
		/// </summary>
		double _depthFactor = DepthFactorCm;

		/// <summary>
		/// Raw depth values from CalculateDepthStatistics; the public depth properties multiply
		/// them by _depthFactor on every read.
		/// </summary>
		short _compressionDepthMedianRaw;

		short _compressionDepth25PercentileRaw;

		short _compressionDepth75PercentileRaw;

		/// <summary>
		/// When set, a compression counts as good only if it also has good recoil.
		/// </summary>
		readonly bool _isRecoilFeatuerOn;
		/// <summary>
		/// When set, DetectCompressions also reads both chest height leads; otherwise the chest
		/// height fields of each compression stay 0.
		/// </summary>
		readonly bool _isPhysioOnlyOn;
		
		/// <summary>
		/// Sample index of the first depth value above DepthThreshold, or of the first compression
		/// end if no sample exceeds it; -1 until found.
		/// </summary>
		long _firstCompressionStartSample;

		/// <summary>
		/// Sample index at which the end flag of the most recent compression was seen.
		/// </summary>
		long _lastCompressionEndSample;

		/// <summary>
		/// Sample rate of the depth lead, used for every sample-to-time conversion in this class.
		/// </summary>
		double _sampleRate;

		readonly IConfigurationService _configurationService;

		/// <summary>
		/// Length of the depth data; gives the report end when reports do not stop on the last
		/// compression.
		/// </summary>
		long _reportSampleCount;

		DEPTH_UNITS _depthMeasureUnits;

		#endregion

		#region Statistics Properties

		/// <summary>
		/// Read-only wrapper, so callers cannot change the list that the statistics are built from.
		/// </summary>
		public IList<Compression> Compressions
		{
			get
			{
				return _compressions.AsReadOnly ();
			}
		}

		/// <summary>
		/// From the first compression start to the last compression end, rounded up to whole
		/// seconds.
		/// </summary>
		public TimeSpan CompressionsDuration { get; private set; }

		/// <summary>
		/// Sum of the gaps between consecutive compression peaks that exceed
		/// CompressionPauseThreshold.
		/// </summary>
		public TimeSpan PausesDuration { get; private set; }

		/// <summary>
		/// Longest distance in time between the start of a good compression, or of the first
		/// compression, and the next good compression or the last compression.
		/// </summary>
		public TimeSpan LongestIntervalWithoutGoodCompression { get; private set; }


		public double CompressionDepthMedian
		{
			get
			{
				return _compressionDepthMedianRaw*_depthFactor;
			}
		}

		public double CompressionDepth25Percentile
		{
			get
			{
				return _compressionDepth25PercentileRaw*_depthFactor;
			}
		}

		public double CompressionDepth75Percentile
		{
			get
			{
				return _compressionDepth75PercentileRaw*_depthFactor;
			}
		}

		public int GoodCompressionCount { get; private set; }

		public TimeSpan LongestPause { get; private set; }

		/// <summary>
		/// Filled by CalculatePauses with the pause count that PauseCalculator returns.
		/// </summary>
		public int PausesLongerThan10SecondsCount { get; private set; }

		public int InTargetDepthCompressions { get; private set; }

		public int InTargetRateCompressions { get; private set; }

		public int TooShallowCompressions { get; private set; }

		public int TooDeepCompressions { get; private set; }

		public int TooSlowCompressions { get; private set; }

		public int TooFastCompressions { get; private set; }

		public int FullRecoilCompressions { get; private set; }

		/// <summary>
		/// Compressions per minute, from the trimmed mean of the peak-to-peak intervals that lie
		/// within the pause threshold.
		/// </summary>
		public double CompressionRate { get; private set; }

		/// <summary>
		/// True once Calculate has run; Calculate returns at once while it holds.
		/// </summary>
		public bool IsCalculated { get; private set; }
    
    /**
     * Gets and sets the Compression Pause Threshold
     *.
     */
    public double CompressionPauseThreshold {get; set;}
    
    /**
     * <summary>
     * Compression ratio calculated as number of seconds with compression divided by
     * duration of chest compressions and percentage of compressions in time.
     * </summary>
     *.
     */
    public string CompressionRatioString
    {
      // The time format depends on the total duration: under one hour gives minutes and seconds,
      // otherwise hours are added.
      get
      {
        string timeSpanFormat;
        if (CompressionsDuration.TotalHours < 1.0)
        {
          timeSpanFormat = @"mm\:ss";
        }
        else
        {
          timeSpanFormat = @"hh\:mm\:ss";
        }
        
        // Active compression time is the total span minus the gaps counted as pauses.
        TimeSpan compressionsDuration = CompressionsDuration - PausesDuration;
        // A zero total duration selects the no-data format. The arguments are active time, total
        // time and the percentage.
        return string.Format
          (CompressionsDuration.TotalSeconds != 0.0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           compressionsDuration.ToString (timeSpanFormat),
           CompressionsDuration.ToString (timeSpanFormat),
           CompressionRatio);
      }
    }

    /**
     * <summary>
     * Compression ratio calculated as number of seconds with compression divided by
     * duration of chest compressions and percentage of compressions in time.
     * </summary>
     *.
     */
    public int CompressionRatio
    {
      get
      {
        if (CompressionsDuration.TotalSeconds != 0)
        {
          TimeSpan compressionsDuration = CompressionsDuration - PausesDuration;
          // Adding 0.5 before the truncating cast rounds to the nearest percent: 40 s active of 60
          // s gives 66.67 + 0.5, which truncates to 67.
          return (int)(compressionsDuration.TotalSeconds / CompressionsDuration.TotalSeconds * 100.0 + 0.5);
        }
        return 0;
      }
    }
    
    /**
     * <summary>
     * Percentage of chest compressions with acceptable depth and release.
     * </summary>
     *.
     */
    public string GoodCompressionsString
    {
      get
      {
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           GoodCompressionCount, Compressions.Count, GoodCompressionsPercent);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with acceptable depth and release.
     * </summary>
     *.
     */
    public int GoodCompressionsPercent
    {
      get
      {
        if (Compressions.Count != 0)
        {
          // Same rounding as the other percentages: 7 good of 9 gives 77.78 + 0.5, which truncates
          // to 78.
          return (int)((double)GoodCompressionCount / Compressions.Count * 100.0 + 0.5);
        }
        return 0;
      }
    }
    
    /**
     * <summary>
     * Duration of the longest chest compressions pause.
     * </summary>
     *.
     */
    public string LongestPauseString
    {
      get
      {
        // Rounded to whole seconds: 12.6 s shows as 13.
        return string.Format (Properties.Resources.Report_Value_Seconds, (int)(LongestPause.TotalSeconds + 0.5));
      }
    }
    
    /**
     * <summary>
     * Duration of the longest time interval without a good compression.
     * </summary>
     *.
     */
    public string LongestIntervalWithoutGoodCompressionString    
    {
      get
      {
        return string.Format (Properties.Resources.Report_Value_Seconds, (int)(LongestIntervalWithoutGoodCompression.TotalSeconds + 0.5));
      }
    }
    
    /**
     * <summary>
     * Gets or sets the Depth Measure Units.
     * </summary>
     *.
     */
    public DEPTH_UNITS DepthMeasureUnits
    {
      get
      {
        return _depthMeasureUnits;
      }
      set
      {
        _depthMeasureUnits = value;
        // Any value other than centimetres selects the inch factor.
        _depthFactor = _depthMeasureUnits == DEPTH_UNITS.DEPTH_UNITS_CM ? DepthFactorCm : DepthFactorInches;
      }
    }
    
    /**
     * <summary>
     * Median and 25th and 75th percentile of chest compression depths.
     * </summary>
     *.
     */
    public string CompressionDepthString
    {
      get
      {
        return string.Format (Properties.NonlocalizableStrings.Report_Value_DepthValues,
          CompressionDepthMedian, CompressionDepth25Percentile, CompressionDepth75Percentile);
      }
    }
    
    /**
     * <summary>
     * Percentage of chest compressions with good depth.
     * </summary>
     *.
     */
    public string InTargetDepthCompressionsString    
    {
      get
      {
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           InTargetDepthCompressions, Compressions.Count, InTargetDepthPercent);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with good depth.
     * </summary>
     *.
     */
    public int InTargetDepthPercent    
    {
      get
      {
        if (Compressions.Count != 0)
        {
          return (int)((double)InTargetDepthCompressions / Compressions.Count * 100.0 + 0.5);
        }
        return 0;
      }
    }
    
    /**
     * <summary>
     * Percentage of chest compressions with too shallow depth.
     * </summary>
     *.
     */
    public string TooShallowCompressionsString    
    {
      get
      {
        int tooShallowPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooShallowCompressions / Compressions.Count * 100.0 + 0.5);
        // The short form shows only the count and the percentage; the Long variant also shows the
        // total compression count and uses the no-data format when there are none.
        return string.Format (Properties.NonlocalizableStrings.Report_Value_ValueAndPercent, TooShallowCompressions, tooShallowPercentage);
      }
    }
    
    /**
     * <summary>
     * Percentage of chest compressions with too shallow depth.
     * </summary>
     *.
     */
    public string TooShallowCompressionsStringLong
    {
      get
      {
        int tooShallowPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooShallowCompressions / Compressions.Count * 100.0 + 0.5);
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           TooShallowCompressions, Compressions.Count, tooShallowPercentage);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with too deep depth.
     * </summary>
     *.
     */
    public string TooDeepCompressionsString    
    {
      get
      {
        int tooDeepPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooDeepCompressions / Compressions.Count * 100.0 + 0.5);
        return string.Format (Properties.NonlocalizableStrings.Report_Value_ValueAndPercent, TooDeepCompressions, tooDeepPercentage);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with too deep depth.
     * </summary>
     *.
     */
    public string TooDeepCompressionsStringLong
    {
      get
      {
        int tooDeepPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooDeepCompressions / Compressions.Count * 100.0 + 0.5);
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           TooDeepCompressions, Compressions.Count, tooDeepPercentage);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with good release (recoil).
     * </summary>
     *.
     */
    public string FullRecoilCompressionsString    
    {
      get
      {
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           FullRecoilCompressions, Compressions.Count, FullRecoilPercent);
      }
    }
    
    /**
     * <summary>
     * Percentage of chest compressions with good release (recoil).
     * </summary>
     *.
     */
    public int FullRecoilPercent    
    {
      get
      {
        if (Compressions.Count != 0)
        {
          return (int)((double)FullRecoilCompressions / Compressions.Count * 100.0 + 0.5);
        }
        return 0;
      }
    }
    
    /**
     * <summary>
     * <para>Median of chest compression rate in time intervals between</para>
     * <paraList type="bullet">
     * <para>compressions during periods of chest compresions</para>
     * <para>compressions where the intervals are shorter than the pause threshold</para>
     * </paraList>
     * </summary>
     *.
     */
    public string CompressionRateString
    {
      get
      {
        // The rate is handed as a double to the resource format string.
        return string.Format (Properties.Resources.Report_Value_CompressionRate, CompressionRate);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with good rate.
     * </summary>
     *.
     */
    public string InTargetRateCompressionsString    
    {
      get
      {
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           InTargetRateCompressions, Compressions.Count, InTargetRatePercent);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with good rate.
     * </summary>
     *.
     */
    public int InTargetRatePercent
    {
      get
      {
        if (Compressions.Count != 0)
        {
          return (int)((double)InTargetRateCompressions / Compressions.Count * 100.0 + 0.5);
        }
        return 0;
      }
    }
    
    /**
     * <summary>
     * Percentage of chest compressions with too slow rate.
     * </summary>
     *.
     */
    public string TooSlowCompressionsString    
    {
      get
      {
        int tooSlowPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooSlowCompressions / Compressions.Count * 100.0 + 0.5);
        return string.Format (Properties.NonlocalizableStrings.Report_Value_ValueAndPercent, TooSlowCompressions, tooSlowPercentage);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with too slow rate.
     * </summary>
     *.
     */
    public string TooSlowCompressionsStringLong
    {
      get
      {
        int tooSlowPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooSlowCompressions / Compressions.Count * 100.0 + 0.5);
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           TooSlowCompressions, Compressions.Count, tooSlowPercentage);
      }
    }
    
    /**
     * <summary>
     * Percentage of chest compressions with too fast rate.
     * </summary>
     *.
     */
    public string TooFastCompressionsString
    {
      get
      {
        int tooFastPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooFastCompressions / Compressions.Count * 100.0 + 0.5);
        return string.Format (Properties.NonlocalizableStrings.Report_Value_ValueAndPercent, TooFastCompressions, tooFastPercentage);
      }
    }

    /**
     * <summary>
     * Percentage of chest compressions with too fast rate.
     * </summary>
     *.
     */
    public string TooFastCompressionsStringLong
    {
      get
      {
        int tooFastPercentage = Compressions.Count == 0
            ? 0
            : (int)((double)TooFastCompressions / Compressions.Count * 100.0 + 0.5);
        return string.Format
          (Compressions.Count != 0
           ? Properties.NonlocalizableStrings.Report_Value_PercentCalculation
           : Properties.NonlocalizableStrings.Report_Value_PercentCalculationNoData,
           TooFastCompressions, Compressions.Count, tooFastPercentage);
      }
    }

    public double SampleRateHz
    {
      get
      { 
        return _sampleRate;
      }
    }

		#endregion

		#region Constructors

		/**
       * <summary>
       * Constructor.
       * </summary>
       *.
       */
    public Statistics()
    {
			// Everything the constructor reads comes from the application-wide configuration at
			// construction time; later configuration changes are not picked up by this instance.
			_configurationService = ApplicationWideServices.Lookup<IConfigurationService>();

			var featureKeyInfo = _configurationService.Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;
			_isRecoilFeatuerOn = featureKeyInfo.IsEnabled(TraitTypeEnum.DisplayRecoilData);
			_isPhysioOnlyOn = _configurationService.Configuration.FeatureSpecificSettings.FeatureInfo.TrueCPRPhysioOnlyViewEnabled;


			// In seconds; CalculateStatistics and DetectCompressionsInternal multiply it by the
			// sample rate.
			CompressionPauseThreshold = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.SacSettings.CompressionPauseThresholdSec;
    }

		#endregion

		#region Public Methods

		/**
       * <summary>
       * Attaches a PDO.
       * </summary>
       *
       * <param name="episode">Event instance.</param>
       *.
       */
		public void AttachPDO(IDeviceEpisode episode)
		{
			_episode = episode;
			// Clearing also resets IsCalculated and the detection flag, so the next Calculate
			// processes the new episode.
			ClearStatistics();
		}

		/**
       * <summary>
       * Clear statistics.
       * </summary>
       *.
       */
		void ClearStatistics()
		{
			_compressions.Clear();
			var zeroTimeSpan = new TimeSpan(0);
			CompressionsDuration = zeroTimeSpan;
			PausesDuration = zeroTimeSpan;
			LongestIntervalWithoutGoodCompression = zeroTimeSpan;
			LongestPause = zeroTimeSpan;
			_compressionDepthMedianRaw = 0;
			_compressionDepth25PercentileRaw = 0;
			_compressionDepth75PercentileRaw = 0;

			GoodCompressionCount = 0;
			PausesLongerThan10SecondsCount = 0;
			InTargetDepthCompressions = 0;
			InTargetRateCompressions = 0;
			TooShallowCompressions = 0;
			TooDeepCompressions = 0;
			TooSlowCompressions = 0;
			TooFastCompressions = 0;
			FullRecoilCompressions = 0;
			CompressionRate = 0.0;
			_areCompressionsDetected = false;
			IsCalculated = false;
		}

		/**
       * <summary>
       * Calculate statistics.
       * </summary>
       *.
       */
		public void Calculate()
		{
			// Results stay fixed until AttachPDO clears them; repeated calls do no work.
			if (IsCalculated)
				return;

			DetectCompressions();

			// With no compressions, every statistic keeps the zero set by ClearStatistics. This
			// check also keeps CalculatePauses, which takes the last element of the compression
			// list, from running on an empty list.
			if (_compressions.Count > 0)
			{
				CalculateStatistics();
				CalculatePauses();
			}

			IsCalculated = true;
		}

		/**
       * <summary>
       * Calculate pauses.
       * </summary>
       *.
       */
		void CalculatePauses()
		{
			var compressions = _compressions;

			// Any anchor date will do here, because only time differences between compressions
			// matter.
			var firstSampleTime = new DateTime(2000, 1, 1);//any date

			// Each compression peak's sample number becomes a time offset from the anchor; at 250
			// Hz, sample 500 is anchor + 2 s.
			var chestCompressions = compressions.Select(c => firstSampleTime.AddSeconds (c.SampleNumber/_sampleRate)).ToList();
			var nonCompletedCompressions = new List<DateTime>();

			// The configuration decides whether the report ends at the last compression peak or at
			// the end of the depth data.
			var reportEndDateTime = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.StopReportOnLastChestCompression
        ? chestCompressions.Last ()
        : firstSampleTime.AddSeconds (_reportSampleCount/_sampleRate);

			// The whole report is treated as a single range that starts at the anchor.
			var reportRange = new List<Tuple<DateTime, DateTime>> { new Tuple<DateTime, DateTime>(firstSampleTime, reportEndDateTime) };

			var noCompressionsIntervals = new List<Tuple<DateTime, DateTime>>();

			int numberOfPauses;
			double maxPauseInSeconds;
			// The same empty interval list is passed for both interval parameters; only the two
			// out values are used.
			PauseCalculator.Calculate(chestCompressions, nonCompletedCompressions, reportRange, noCompressionsIntervals,
								  noCompressionsIntervals, out numberOfPauses, out maxPauseInSeconds);


			LongestPause = TimeSpan.FromSeconds(maxPauseInSeconds);
			PausesLongerThan10SecondsCount = numberOfPauses;
		}

		/**
       * <summary>
       * Detects compressions.
       * </summary>
       *.
       */
		public void DetectCompressions()
		{
			// Runs once per attached episode; AttachPDO resets the flag.
			if (_areCompressionsDetected)
				return;

			var report = _episode.Report();
			// Reports of other types are marked as done with no compressions, so Calculate reports
			// zeros.
			if (report.ReportType != ReportType.REPORT_TYPE_TRUE_CPR)
			{
				_areCompressionsDetected = true;
				return;
			}

			IWaveform waveform;
			// A missing depth lead, or one with no segments, also ends detection with no
			// compressions.
			if (!report.Waveforms().FindLead((short) TrueCPRLeadId.TrueCPR_DEPTH, out waveform) || waveform.Segments().Count == 0)
			{
				_areCompressionsDetected = true;
				return;
			}
      
			// The depth lead's sample rate is kept. The rates of the other leads go to temp and
			// are discarded, and their samples are indexed with the same sample numbers as depth.
			var depthData = ReadWaveformData(report, TrueCPRLeadId.TrueCPR_DEPTH, out _sampleRate);

			// Saved for CalculatePauses, which uses it as the report end when reports do not stop
			// on the last compression.
			_reportSampleCount = depthData.Length;


			short[] chestHeightXDimensionData = null;
			short[] chestHeightHMethodDataData = null;
			double temp;

			// Chest height is read only when the physio-only view is enabled; otherwise the arrays
			// stay null and FindCompressiontPeak is not called for them.
			if (_isPhysioOnlyOn)
			{
				chestHeightXDimensionData = ReadWaveformData(report, TrueCPRLeadId.TrueCPR_CHEST_HEIGHT_X_DIMENSION,
																					 out temp);
				chestHeightHMethodDataData = ReadWaveformData(report, TrueCPRLeadId.TrueCPR_CHEST_HEIGHT_H_METHOD,
											   out temp);
			}


			var forceData = ReadWaveformData (report, TrueCPRLeadId.TrueCPR_FORCE, out temp);

			// Status flags are read starting from the absolute sample of the depth waveform's
			// second segment, for as many samples as the depth data holds.
			// DetectCompressionsInternal indexes statuses and depth with the same sample number.
			var statusesData = ReadStatusesData (report, waveform.Segments()[1].AbsoluteSample, depthData.Length);
        
			DetectCompressionsInternal(depthData, chestHeightXDimensionData, chestHeightHMethodDataData, forceData, statusesData);
			// Set only after detection succeeds, so an exception while reading leaves the flag
			// false.
			_areCompressionsDetected = true;
		}
    
    /**
     * <summary>
     * Calculate depth statistics for chest compressions.
     * </summary>
     *.
     */
    void CalculateStatistics()
    {
			// Percentiles come from the peak depth of each compression; Select and ToList make a
			// new list, so sorting it does not reorder _compressions.
			short[] compressionDepthStatistics = CalculateDepthStatistics(Compressions.Select(c => c.Depth).ToList());
			_compressionDepth25PercentileRaw = compressionDepthStatistics[0];
			_compressionDepthMedianRaw = compressionDepthStatistics[1];
			_compressionDepth75PercentileRaw = compressionDepthStatistics[2];

			// Rounded up to whole seconds: at 250 Hz, a start of 100 and an end of 7610 give 30.04
			// s, which becomes 31 s.
			CompressionsDuration
				= TimeSpan.FromSeconds(Math.Ceiling((_lastCompressionEndSample - _firstCompressionStartSample) / _sampleRate));

			// Holds -1 until the first compression, which sets it whether or not that compression
			// is good.
			long lastGoodCompressionStartSample = -1;
			long longestIntervalWithoutGoodCompressionSampleCount = 0;
			int compressionCount = 0;
			int compressionsCount = _compressions.Count;
			int goodCompressionCount = 0;
			int inTargetDepthCompressions = 0;
			int inTargetRateCompressions = 0;
			int tooShallowCompressions = 0;
			int tooDeepCompressions = 0;
			int tooSlowCompressions = 0;
			int tooFastCompressions = 0;
			int fullRecoilCompressions  = 0;

			var compressionRateList = new List<double>();

			long pauseTotalSampleCount = 0;
			// Pause threshold in samples: 2 s at 250 Hz gives 500.
			double maxPauseSampleCount = CompressionPauseThreshold * _sampleRate;
			double samplesPerMinute = _sampleRate * 60;
			short compressionDepthMin = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthMin;
			short compressionDepthMax = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthMax;

			int compressionRateMin = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.CompressionRateMin;
			int compressionRateMax = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.CompressionRateMax;

			foreach (var compression in _compressions)
			{
				#region Analyze compression

				// A compression is in the target rate only if it is neither too slow nor too fast;
				// depth is sorted into counts the same way below.
				var isTooSlow = compression.IsTooSlow (compressionRateMin);
				if (isTooSlow)
					tooSlowCompressions++;
				var isTooFast = compression.IsTooFast (compressionRateMax);
				if (isTooFast)
					tooFastCompressions++;
				if (!isTooSlow && !isTooFast)
					inTargetRateCompressions++;

				var isTooShallow = compression.IsTooShallow(compressionDepthMin);
				if (isTooShallow)
					tooShallowCompressions++;
				var isTooDeep = compression.IsTooDeep (compressionDepthMax);
				if (isTooDeep)
					tooDeepCompressions++;
				if (!isTooShallow && !isTooDeep)
					inTargetDepthCompressions++;

				// Recoil is counted for every compression, whatever the recoil feature setting.
				if (compression.GoodRecoil)
					fullRecoilCompressions++;

				// A good compression needs both rate and depth in target, plus good recoil when
				// the recoil feature is on.
				var isGoodCompression = !isTooSlow && !isTooFast && !isTooShallow && !isTooDeep;
				if (_isRecoilFeatuerOn)
					isGoodCompression = isGoodCompression && compression.GoodRecoil;

				// The interval is measured at each good compression and at the last compression.
				// With peaks at 0 (good), 250, 500 and 750 (good), the interval at 750 is 750
				// samples; a bad last compression at 1000 then adds a candidate of 250.
				if (++compressionCount >= compressionsCount || isGoodCompression)
				{
          if (lastGoodCompressionStartSample >= 0)
          {
            var intervalWithoutGoodCompressionSampleCount = compression.SampleNumber - lastGoodCompressionStartSample;
            if (longestIntervalWithoutGoodCompressionSampleCount < intervalWithoutGoodCompressionSampleCount)
            {
              longestIntervalWithoutGoodCompressionSampleCount = intervalWithoutGoodCompressionSampleCount;
            }
          }
				}
          
				// The first compression always becomes the anchor, so a run of bad compressions at
				// the start is measured from the first compression, not from time zero.
				if (isGoodCompression || lastGoodCompressionStartSample < 0)
          lastGoodCompressionStartSample = compression.SampleNumber;

				if (isGoodCompression)
					goodCompressionCount++;

			    // compressionCount has already been incremented, so index compressionCount - 2 is
			    // the previous compression: for the second compression, index 0.
			    if (compressionCount <= 1) continue;
			    var pauseSampleCount = compression.SampleNumber - _compressions[compressionCount - 2].SampleNumber;
			    // Gaps longer than the pause threshold add to the pause total. Shorter positive
			    // gaps become rate intervals, and zero gaps are dropped.
			    if (pauseSampleCount > maxPauseSampleCount)
			    {
			        pauseTotalSampleCount += pauseSampleCount;
			    }
			    else if (pauseSampleCount > 0)
			    {
			        compressionRateList.Add(pauseSampleCount);
			    }

			    #endregion
			}

			// Samples are converted to seconds with the depth lead's sample rate.
			LongestIntervalWithoutGoodCompression
				= TimeSpan.FromSeconds(longestIntervalWithoutGoodCompressionSampleCount / _sampleRate);

			// Get the result and send it back.

			GoodCompressionCount = goodCompressionCount;
			InTargetDepthCompressions = inTargetDepthCompressions;
			InTargetRateCompressions = inTargetRateCompressions;
			TooShallowCompressions = tooShallowCompressions;
			TooDeepCompressions = tooDeepCompressions;
			TooSlowCompressions = tooSlowCompressions;
			TooFastCompressions = tooFastCompressions;
			FullRecoilCompressions = fullRecoilCompressions;
			// Total pause time in seconds; CompressionRatio subtracts it from
			// CompressionsDuration.
			PausesDuration = TimeSpan.FromSeconds (pauseTotalSampleCount / _sampleRate);
			// At 250 Hz, samplesPerMinute is 15000; a trimmed mean interval of 125 samples gives
			// 120 per minute.
			CompressionRate = samplesPerMinute / CalculateTrimmedMean(compressionRateList);
		}
        
		/**
       * <summary>
       * Calculates trimmed mean.
       * Sorts the list, removes 25% smallest and 25% biggest items and calculates mean value of remaining list.
       * </summary>
       *.
       */
		static double CalculateTrimmedMean(List<double> list)
		{
			// An empty list gives 0 instead of dividing by zero below.
			if (list.Count == 0)
        return 0;

			// Sorts the caller's list in place.
			list.Sort();

			int count = list.Count;
			// For 8 items: (9/4 + 0.5) truncates to 2, so the first index is 1; (27/4 + 0.5)
			// truncates to 7, so the last index is 6. Items 1 through 6 are averaged. For 3 items,
			// indexes 0 through 2 are kept, which is all of them.
			int indexOfFirst25PercentItem = (int) ((double) (count + 1)/4.0 + 0.5) - 1;
			int indexOfLast25PercentItem  = (int) (3.0*(double) (count + 1)/4.0 + 0.5) - 1;

			// The clamps keep both indexes inside the list for small counts: with 1 item, the last
			// index comes out as 1 and is clamped to 0.
			if(indexOfFirst25PercentItem >= count)
        indexOfFirst25PercentItem = count - 1;

			if(indexOfFirst25PercentItem < 0)
        indexOfFirst25PercentItem = 0;

			if(indexOfLast25PercentItem >= count)
        indexOfLast25PercentItem = count - 1;

			if(indexOfLast25PercentItem < 0)
        indexOfLast25PercentItem = 0;

			double sum = 0.0;
			for(int n = indexOfFirst25PercentItem; n <= indexOfLast25PercentItem; ++n)
			{
				// sum will be save: even if "count" < 100000, "sample" values shouldn't be bigger than 4096
				sum += list[n];
			}//of for
          
      // Both bounds are inclusive, hence the + 1 in the divisor.
      return sum/(indexOfLast25PercentItem - indexOfFirst25PercentItem + 1);
		}
		
		/**
       * <summary>
       * Detects chest compression.
       * </summary>
       *
       * <param name="depthData">Depth measurements.</param>
       * <param name="statuses">Chest compression statuses joined with other waveforms (flow and pressure).</param>
       *.
       */
		void DetectCompressionsInternal
		(
      IList<short> depthData,
      IList<short> chestHeightXDimensionData,
      IList<short> chestHeightHMethodData,
      IList<short> forceData,
      IList<CompressionLogStatuses> statuses
      )
    {
      // short.MinValue marks "no peak yet", so the first valid sample after a reset always becomes
      // the new peak.
      const short maxDepth = short.MinValue;
      // Both time thresholds are turned from seconds into sample counts.
      double compressionEndThreshold = CompressionEndThreshold*_sampleRate;
      double pauseThreshold = CompressionPauseThreshold*_sampleRate;
      double samplesPerMinute = _sampleRate*60.0;

      // Starts below -compressionEndThreshold (at 250 Hz, -751), so the first compression is
      // always marked as the first after a three second pause. A negative value also means that no
      // compression has been recorded yet.
      int peakSampleNumber = (int)(-compressionEndThreshold - 1.0);

			int maxDepthSampleNumber = 0;
      short peakDepth = maxDepth;

      //WOR-16801:Additional Depth values may differ from its value in report
      //2 peaks may be available for 1 compression, this extra peak should not be detected as a separate compression
      var currentPeakDepth = short.MinValue;
      bool checkNextPeak = false;

      // These are reset on each run because detection rebuilds them from the start of the data.
      _firstCompressionStartSample = -1;
      _lastCompressionEndSample = 0;

      for (int nSampleNumber = 0; nSampleNumber < depthData.Count; ++nSampleNumber)
      {
        // No-data samples are skipped completely: they cannot become peaks, and their status flags
        // are not checked.
        if (depthData[nSampleNumber] == DiscoveryLog.NoDataShort)
          continue;

        // The first sample above DepthThreshold marks the start of compressions for
        // CompressionsDuration.
        if (_firstCompressionStartSample == -1 && depthData[nSampleNumber] > DepthThreshold)
          _firstCompressionStartSample = nSampleNumber;


        // After a compression is recorded, samples that repeat the depth seen at its end flag are
        // kept out of the next peak search. This lasts until a different value appears, and then
        // stays off.
        checkNextPeak = checkNextPeak && currentPeakDepth == depthData[nSampleNumber];

        // The strict comparison keeps the earliest sample when several share the maximum depth.
        if (!checkNextPeak && depthData[nSampleNumber] > peakDepth)
        {
          peakDepth = depthData[nSampleNumber];
          maxDepthSampleNumber = nSampleNumber;
        }

        // A compression is closed only at a sample that carries the CompressionEnd status flag.
        bool hasCCGoodReleaseStatusFlag = (statuses[nSampleNumber] & CompressionLogStatuses.CompressionEnd) != 0;
        if (!hasCCGoodReleaseStatusFlag)
          continue;

        // If no new peak has been found since the last compression, the peak sample is unchanged
        // and a second end flag does not add a duplicate.
        bool compressionExists = _compressions.Count > 0 && _compressions[_compressions.Count - 1].SampleNumber == maxDepthSampleNumber;
        if (compressionExists) continue;

        // The compression is placed at its peak sample. Force and chest height are the maxima
        // since the previous peak, and Rate stays 0 until CalculateCompressionRates sets it.
        var compression = new Compression
        {
          Depth = peakDepth,
          ChestHeightXDimension = chestHeightXDimensionData != null ? FindCompressiontPeak(chestHeightXDimensionData, maxDepthSampleNumber, _sampleRate) : (short)0,
          ChestHeightHMethod    = chestHeightHMethodData != null ? FindCompressiontPeak(chestHeightHMethodData, maxDepthSampleNumber, _sampleRate) : (short)0,
          Force                 = FindCompressiontPeak(forceData, maxDepthSampleNumber, _sampleRate),
          GoodRecoil = (statuses[nSampleNumber] & CompressionLogStatuses.GoodRecoil) != 0,
          IsFirstAfterThreeSecondsPause = (maxDepthSampleNumber - peakSampleNumber) > compressionEndThreshold,
          IsFirstAfterCompressionPause = (maxDepthSampleNumber - peakSampleNumber) > pauseThreshold,
          SampleNumber = maxDepthSampleNumber,
          Rate = 0
        };

        // The end-flag sample, not the peak, marks where compressions end for
        // CompressionsDuration.
        _lastCompressionEndSample = nSampleNumber;

        // When an earlier compression exists and this one follows a pause, the earlier one is
        // marked as the last before the pause and written back.
        if (peakSampleNumber >= 0)
        {
          var lastCompression = _compressions[_compressions.Count - 1];
          var hasChanges = false;

          if (compression.IsFirstAfterCompressionPause)
          {
            lastCompression.IsLastBeforeCompressionPause = true;
            hasChanges = true;
          }

          if (hasChanges)
            _compressions[_compressions.Count - 1] = lastCompression;
        }

        _compressions.Add(compression);
        // Called right after the add, because the rate comes from the two newest compressions.
        CalculateCompressionRates(samplesPerMinute);
        // The peak search restarts after each compression.
        peakDepth = maxDepth;

        peakSampleNumber = maxDepthSampleNumber;
        // The depth at the end-flag sample feeds the repeat check described above.
        currentPeakDepth = depthData[nSampleNumber];
        checkNextPeak = true;

        // This fallback covers data in which no sample exceeded DepthThreshold before the first
        // compression ended.
        if (_firstCompressionStartSample == -1)
          _firstCompressionStartSample = nSampleNumber;
      }

	    // With no compressions there is nothing to mark. Otherwise the final compression is always
	    // treated as the last before a pause.
	    if (peakSampleNumber < 0) return;
	    var finalCompression = _compressions[_compressions.Count - 1];
	    finalCompression.IsLastBeforeCompressionPause = true;
	    _compressions[_compressions.Count - 1] = finalCompression;
	}

	/// <summary>
	/// Returns the maximum of waveformData from the previous compression's peak (exclusive) back to
	/// this peak (inclusive). It is called before the new compression is added, so the last list
	/// entry is still the previous one. Example: previous peak 1000 and current peak 1200 scan
	/// samples 1200 down to 1001.
	/// </summary>
	private short FindCompressiontPeak(IList<short> waveformData, int lastCompressionSampleNumber, double sampleRate)
		{
			var endSampleNumber = lastCompressionSampleNumber;
      // For the first compression, the search window reaches one second back (floor of sampleRate
      // samples), or to sample 0 when the peak is within the first second.
      var startSampleNumber = _compressions.Count > 0 ? _compressions[_compressions.Count - 1].SampleNumber 
				: (lastCompressionSampleNumber > sampleRate ? lastCompressionSampleNumber - (int)Math.Floor(sampleRate) : 0);

			var maxDepth = waveformData[endSampleNumber];
			endSampleNumber--;
			for (; endSampleNumber > startSampleNumber; endSampleNumber--)
			{
				if (maxDepth < waveformData[endSampleNumber])
					maxDepth = waveformData[endSampleNumber];
			}

			return maxDepth;
		}

		/**
       * <summary>
       * Calculate depth statistic values (percentile): depth25Percentile (25 percentile), depthMedian (50 percentile), depth75Percentile (75 percentile)
       * </summary>
       *.
       */
		public static short[] CalculateDepthStatistics(List<short> rawDepthList)
		{
			// The result order is 25th percentile, median, 75th percentile. An empty list gives
			// all zeros, and fewer than 4 items give only a median.
			var result = new short[3];

			var depthListCount = rawDepthList.Count;
			if (depthListCount == 0)
				return result;

			// Sorts the caller's list in place.
			rawDepthList.Sort();
			// An odd count takes the middle item. An even count averages the two middle items with
			// integer division: 400, 500, 520, 600 give (500 + 520) / 2 = 510.
			if ((depthListCount & 1) == 1)
				result[1] = rawDepthList[depthListCount / 2];
			else
				result[1] = (short)((rawDepthList[depthListCount / 2 - 1] + rawDepthList[depthListCount / 2]) / 2);

			if (depthListCount < 4)
				return result;

			// The quartile rule depends on count mod 4. For 6 items (bit 2 set), index25 is 1 and
			// index75 is 5, so items 1 and 4 are used. For 8 items, items 1 and 2, and items 5 and
			// 6, are averaged. The short values are added as int, so the sums cannot overflow.
			var index25 = depthListCount / 4;
			var index75 = depthListCount - index25;
			if ((depthListCount & 2) == 2)
			{
				result[0] = rawDepthList[index25];
				result[2] = rawDepthList[index75 - 1];
			}
			else
			{
				result[0] = (short)((rawDepthList[index25 - 1] + rawDepthList[index25]) / 2);
				result[2] = (short)((rawDepthList[index75 - 1] + rawDepthList[index75]) / 2);
			}

			return result;
		}

		/**
       * <summary>
       * Calculate the current compression rate.
       * </summary>
       *
       * <param name="samplesPerMinute">Sampling rate in samples per minute.</param>
       *.
       */
		void CalculateCompressionRates(double samplesPerMinute)
		{
			// Sets the rate of the newest compression from its interval to the one before it.
			var lastCompressionIndex = _compressions.Count - 1;
			// The first compression, and any compression after a three second gap, have no usable
			// previous interval and keep rate 0.
			if(_compressions[lastCompressionIndex].IsFirstAfterThreeSecondsPause || lastCompressionIndex == 0)
				return;

			// Two compressions at the same sample would mean dividing by zero.
			if(_compressions[lastCompressionIndex].SampleNumber == _compressions[lastCompressionIndex - 1].SampleNumber)
				return;
			
			// At 250 Hz, an interval of 125 samples gives 15000 / 125 = 120 per minute.
			var rate = samplesPerMinute/(_compressions[lastCompressionIndex].SampleNumber - _compressions[lastCompressionIndex - 1].SampleNumber);
			SetCompressionRate(lastCompressionIndex, rate);
      
      // A compression that begins after a three second gap has no interval of its own, so it takes
      // the rate of the compression that follows it.
      if(_compressions[lastCompressionIndex - 1].IsFirstAfterThreeSecondsPause)
				SetCompressionRate(lastCompressionIndex - 1, rate);
		}

		/**
       * <summary>
       * Sets the compression rate on a specified position.
       * </summary>
       *
       * <param name="index">Index where the compression rate should be set.</param>
       * <param name="rate">Chest compression rate.</param>
       *.
       */
		void SetCompressionRate(int index, double rate)
		{
			// Copy, change and store back at the same index; the list entry is updated only by the
			// final assignment.
			var item = _compressions[index];
			item.Rate = rate;
			
      _compressions[index] = item;
		}

		/**
       * <summary>
       * Reads chest compression statuses.
       * </summary>
       *
       * <param name="report">IReport object.</param>
       *
       * <returns>Array of chest compression statuses.</returns>
       *.
       */
		static CompressionLogStatuses[] ReadStatusesData(IReport report, int firstSampleNumber, int sampleNumber)
		{
			// Zero samples give an empty array without touching the stream.
			if (sampleNumber == 0)
			{
				return new CompressionLogStatuses[0];
			}

			var trueCPRData = report.AdditionalData().TrueCPRData();
			var statusFlagsStream = (ObroRo.Interop.CaseAndDeviceFile.IStream) trueCPRData.StatusFlagsStream ();
			
			// Two bytes per sample; reading starts firstSampleNumber * 2 bytes into the status
			// stream.
			var statusesDataAsByteArray = new byte[sampleNumber*2];
			uint bytesRead;
			DeviceEpisodeUtilities.ReadFromStream(statusFlagsStream, 0u, (uint) trueCPRData.StatusFlagsStreamLength,
				statusesDataAsByteArray, (uint) (firstSampleNumber*2), out bytesRead);

			// Only 2-byte status records are accepted; the check runs after the read and throws
			// ArgumentException otherwise.
			if (trueCPRData.StatusFlagsRecordSize != 2)
			{
				throw new ArgumentException ();
			}

			// Each little-endian 16-bit value is cast straight to the status flags.
			return BinaryDataConverter.UnpackUInt16LittleEndianFromBinary (statusesDataAsByteArray, v => (CompressionLogStatuses) v);
		}

		/**
       * <summary>
       * Reads waveform.
       * </summary>
       *
       * <param name="report">IReport instance.</param>
       * <param name="leadId">Lead identifier to read.</param>
       *.
       */
		static short[] ReadWaveformData(IReport report, TrueCPRLeadId leadId, out double sampleRate)
		{
			// DiscoveryLog.NoDataShort is split into its low and high bytes, in little-endian
			// order, and passed to ReadWholeWaveform. DetectCompressionsInternal skips samples
			// equal to this value.
			var depthNoData = new[] { (byte)(DiscoveryLog.NoDataShort & 0xFF), (byte)((DiscoveryLog.NoDataShort >> 8) & 0xFF) };
			short valueSize;
			var depthDataAsByteArray = DeviceEpisodeUtilities.ReadWholeWaveform(report, leadId, out sampleRate, out valueSize, depthNoData);

			// Only 16-bit samples are accepted; other sizes throw ArgumentException.
			if (valueSize != 2)
			{
				throw new ArgumentException();
			}

			// Returns one signed little-endian 16-bit value per sample.
			return BinaryDataConverter.UnpackInt16LittleEndianFromBinary (depthDataAsByteArray);
		}
  #endregion
	}

	#endregion
}//of namespace
