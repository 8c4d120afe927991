/*
 * Computes CPR statistics for a report by running a COM statistical analysis engine over events
 * built from the report. CalculateStatistics checks the report's processing status first and stops
 * early unless at least one of its two status values succeeded. Otherwise it configures the engine
 * from settings and turns bound case events, detected compressions and ventilation samples into
 * one CPR event list. It then asks the engine for per-interval and overall statistics. The results
 * are then enriched with user-entered stop data, pause figures, shock and ROSC totals, and TrueCPR
 * depth, recoil and chest-height figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Common.FeatureKey.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.TrueCPRStatistics;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Stateless helper: every member is static, and configuration is read through
    /// ApplicationWideServices each time it is needed rather than cached.
    /// </summary>
    internal static class CPRAlgorithms
    {
        /// <summary>
        /// Passed with the engine's class GUID to LicensedComHelper.CreateInstance in CreateSAC.
        /// </summary>
        private const string CPRAnalysisLicenseKey = "<CPR_ANALYSIS_LICENSE_KEY>";

        /// <summary>
        /// The boolean event value that marks a CPR event as created by the CPR time interval
        /// detection rather than by the user.
        /// </summary>
        internal const EventValue CprTimeIntervalEventValue = EventValue.Boolean0505;

        /// <summary>
        /// Adds events from three sources in this order: bound case events, then one
        /// CompressionDetected per detected compression, then one VentilationDetected per
        /// ventilation sample point.
        /// </summary>
        private static ICprEvents TransformCaseEventsToCPREvents(IReportEntity report)
        {
            ICprEvents cprEvents = new CprEvents();

            foreach (ICaseEventEntity caseEvent in report.SelectBoundEvents())
            {
                // An event without a device time cannot be placed on the timeline, so it is left
                // out.
                if (!caseEvent.DeviceTime.HasValue)
                    continue;

                CprEventType cprEventType = caseEvent.GetCPRMeaning().ToCPREventType();
                // Case events whose CPR meaning maps to CPR_EVENT_NULL_DELETED carry no CPR
                // meaning and are not passed to the engine.
                if (cprEventType != CprEventType.CPR_EVENT_NULL_DELETED)
                {
                    ICprEvent cprEvent = cprEvents.Add(caseEvent.DeviceTime.Value, cprEventType);
                    // Keeps the runtime id so that results can refer back to the case event, as
                    // LoadUserEnteredData does through each interval's StopEventRuntimeId.
                    cprEvent.EventRuntimeId = caseEvent.Id.Runtime;

                    // Every value slot of the template is loaded, including ones the event does
                    // not hold; LoadCPREventValue fills those with type defaults.
                    foreach (IEventValueEntityTemplate eventValueEntityTemplate in caseEvent.Template.Values)
                        LoadCPREventValue(cprEvent, caseEvent, eventValueEntityTemplate);
                }
            }

            foreach (Entities.Structures.Compression compression in report.CPRData.Compressions)
                cprEvents.Add(compression.DeviceTime, CprEventType.CompressionDetected);

            // Sample numbers from points matching the EventsV filter are converted to device time
            // so they share one time base with the case events.
            foreach (int sampleNumber in report.CPRData.CVDACResult.CPRSamplePoints.SelectSamplesWithEvents(CPREventFilter.EventsV))
                cprEvents.Add(report.CPRData.CVDACResult.SampleNumberToDeviceTime(sampleNumber, true), CprEventType.VentilationDetected);

            return cprEvents;
        }

        /// <summary>
        /// Returns a result code instead of throwing for CPR processing or engine failures. Every
        /// out parameter is assigned on each return path. On an engine failure, intervals is null
        /// but cprEvents and the threshold values are still set. A null report or an unknown
        /// statisticsType throws.
        /// </summary>
        public static CPRAlgorithmResult CalculateStatistics(IReportEntity report, CPRReportType statisticsType, CPRReportViewMode byPeriodStatisticsCalculationMode, out ICprStatisticsIntervals intervals, out ICprEvents cprEvents,
                                                             out int statisticalAnalysisAlgorithmVersion, out double cprPauseThresholdTimeSec, out double compressionPauseThresholdTimeSec, out double minCumulativeCPROrCompressionTimeSec, out int minSequentialCompressions)
        {
            if (report == null) throw new ArgumentNullException("report");

            // The status check runs before any COM engine is created, so a report that was never
            // processed costs no engine instance.
            CPRAlgorithmResult errorCode = GetErrorCodeByCVDACStatus(report.CPRData.CVDACResult);

            if (errorCode != CPRAlgorithmResult.Succeeded)
            {
                // Out parameters must be assigned before returning, so the early exit sets them to
                // null and zero.
                intervals = null;
                cprEvents = null;
                statisticalAnalysisAlgorithmVersion = 0;
                cprPauseThresholdTimeSec = 0;
                compressionPauseThresholdTimeSec = 0;
                minCumulativeCPROrCompressionTimeSec = 0;
                minSequentialCompressions = 0;
                return errorCode;
            }

            IStatisticalAnalysis statisticalAnalysisEngine = CreateSAC(statisticsType, byPeriodStatisticsCalculationMode);

            // Copied from the engine after CreateSAC has applied the settings, so callers see the
            // thresholds the engine actually used.
            statisticalAnalysisAlgorithmVersion = statisticalAnalysisEngine.Version;
            cprPauseThresholdTimeSec = statisticalAnalysisEngine.CprPauseThresholdTimeSec;
            compressionPauseThresholdTimeSec = statisticalAnalysisEngine.CompressionPauseThresholdTimeSec;
            minCumulativeCPROrCompressionTimeSec = statisticalAnalysisEngine.MinCumulativeCprOrCompressionDetectedTimeSec;
            minSequentialCompressions = statisticalAnalysisEngine.MinSequentialCompressions;

            int intervalTimeSpan;

            switch (statisticsType)
            {
                case CPRReportType.ByMinute:
                    intervalTimeSpan = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings.IntervalTimeSpan;
                    break;
                case CPRReportType.ByPeriod:
                    // ByPeriod passes a span of 0; ByMinute uses the configured span.
                    intervalTimeSpan = 0;
                    break;
                // Reached only for an unknown report type, after the engine has already been
                // created; the exception is not caught below.
                default:
                    throw new ArgumentOutOfRangeException("statisticsType");
            }

            cprEvents = TransformCaseEventsToCPREvents(report);

            // Only TrueCPR reports pass the event list through CPRPeriodsDetector, and this
            // happens before the engine reads the events.
            if (report.Type == ReportType.REPORT_TYPE_TRUE_CPR)
                CPRPeriodsDetector.DetectCPRPeriods(cprEvents, report);

            try
            {
                // Uses the end of valid CO2 signal as the end time. If the lead has no valid
                // sample, GetEndOfValidSignal returns the OLE Automation base date.
                DateTime validSignalEndTime = GetEndOfValidSignal(report, LeadId.CO2);
                intervals = statisticalAnalysisEngine.CalculateEx(report.ParentDevicePatientRecord.RecordId.ToString(), cprEvents, report.CPRData.CVDACResult.CPRSamplePoints, intervalTimeSpan, validSignalEndTime);

                // Stop reasons are copied into the engine's intervals before any other enrichment.
                LoadUserEnteredData(report, intervals);

                var reportStopStartIntervals = new List<Tuple<DateTime, DateTime>>();
                var roscIntervals = new List<Tuple<DateTime, DateTime>>();

                // The interval lists are built once and shared, so CalcPauses and the TrueCPR
                // figures exclude exactly the same periods.
                GetStartStopReportAndRoscIntervals(cprEvents, reportStopStartIntervals, roscIntervals);

                // Pause figures are written only to the overall statistics, not to the individual
                // intervals.
                CalcPauses(intervals.OverallStatistics, report, reportStopStartIntervals, roscIntervals);

                // Shock and ROSC totals come from the whole case reached through the parent chain,
                // not only from this report's bound events.
                CalcAdditionalOverallStatistics(intervals.OverallStatistics, report.CPRData.ParentReport.ParentDevicePatientRecord.ParentCase);

                CalculateTrueCPRRelatedStatistics(intervals, report.CPRData.TrueCPRCompressions, reportStopStartIntervals, roscIntervals);
            }
            catch (COMException e)
            {
                intervals = null;
                // These two COM error codes are reported as InadequateImpedanceAndCO2, the same
                // result the status check gives. They are not logged.
                if (e.ErrorCode == unchecked((int)0x80040500) ||
                    e.ErrorCode == unchecked((int)0x80040400))
                {
                    return CPRAlgorithmResult.InadequateImpedanceAndCO2;
                }
                else
                {
                    // Any other COM error is logged and reported as an engine error.
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(e);
                    return CPRAlgorithmResult.UnexpectedSACError;
                }
            }
            catch (Exception e)
            {
                // Non-COM failures, including the DataModelException from LoadUserEnteredData, are
                // logged and likewise reported as UnexpectedSACError.
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogError(e);
                intervals = null;
                return CPRAlgorithmResult.UnexpectedSACError;
            }

            return CPRAlgorithmResult.Succeeded;
        }

        private static void CalcPauses(ICprStatisticsInterval cprStatisticsInterval, IReportEntity report, ICollection<Tuple<DateTime, DateTime>> startStopReportIntervals, ICollection<Tuple<DateTime, DateTime>> roscIntervals)
        {
            // Compression detection times are passed as starts and shock event times as ends.
            // Shock events without a device time are dropped.
            List<DateTime> compressionStarts = report.CPRData.Compressions.Select(c => c.DeviceTime).ToList();
            List<DateTime> compressionEnds = report.SelectBoundEvents().Where(e => e.Type == EventType.Shock && e.DeviceTime.HasValue).Select(e => e.DeviceTime.Value).ToList();
            ICVDACResultEntity cVDACResult = report.CPRData.CVDACResult;
            // Each ValidDataState sample interval is converted to a pair of device times, giving
            // its first and last sample.
            var cprRangeList = cVDACResult.CPRSamplePoints.SelectIntervals(CPRIntervalFilter.ValidDataState).Select(i => new Tuple<DateTime, DateTime>(cVDACResult.SampleNumberToDeviceTime(i.FirstSample, true), cVDACResult.SampleNumberToDeviceTime(i.LastSample, true))).ToList();

            int compressionPauseCount;
            double compPauseSec;

            PauseCalculator.Calculate(compressionStarts, compressionEnds, cprRangeList, startStopReportIntervals, roscIntervals, out compressionPauseCount, out compPauseSec);

            // Only the longest pause and the pause count from PauseCalculator are stored on the
            // interval.
            cprStatisticsInterval.CompressionLongestPause = compPauseSec;
            cprStatisticsInterval.CompressionPauseCount = compressionPauseCount;
        }

        /// <summary>
        /// Walks the events in enumeration order and pairs start and stop markers into intervals.
        /// An open interval ends at DateTime.MaxValue, so an unmatched start runs to the end. CPR
        /// start/stop and override pause start/stop share one state. Example: Start@10, Start@12,
        /// Stop@20, Stop@25 gives one interval (10,20); the second start and the second stop are
        /// ignored.
        /// </summary>
        private static void GetStartStopReportAndRoscIntervals(ICprEvents cprEvents, IList<Tuple<DateTime, DateTime>> startStopReportIntervals, IList<Tuple<DateTime, DateTime>> roscIntervals)
        {
            bool isNewStartStopReportInterval = true;
            bool isNewRoscInterval = true;
            foreach (ICprEvent cprEvent in cprEvents)
            {
                switch (cprEvent.Type)
                {
                    case CprEventType.CPR_EVENT_ROSC_START:
                        // A second ROSC start while one is open is ignored, so nested starts do
                        // not create overlapping intervals.
                        if (isNewRoscInterval)
                        {
                            roscIntervals.Add(new Tuple<DateTime, DateTime>(cprEvent.DateTime, System.DateTime.MaxValue));
                            isNewRoscInterval = false;
                        }
                        break;
                    case CprEventType.CPR_EVENT_ROSC_END:
                        // A ROSC end with no open interval is dropped. Unlike CPR stops, it never
                        // creates an interval from DateTime.MinValue.
                        if (!isNewRoscInterval)
                        {
                            // The open interval is always the last one added, so it is replaced in
                            // place with the real end time.
                            var last = roscIntervals.Count - 1;
                            DateTime startOfRosc = roscIntervals[last].Item1;
                            roscIntervals[last] = new Tuple<DateTime, DateTime>(startOfRosc, cprEvent.DateTime);
                            isNewRoscInterval = true;
                        }
                        break;
                    case CprEventType.CPR_EVENT_START_CPR:
                    case CprEventType.OverrideCompressionPauseStart:
                        if (isNewStartStopReportInterval)
                        {
                            startStopReportIntervals.Add(new Tuple<DateTime, DateTime>(cprEvent.DateTime, System.DateTime.MaxValue));
                            isNewStartStopReportInterval = false;
                        }
                        break;
                    case CprEventType.CPR_EVENT_STOP_CPR:
                    case CprEventType.OverrideCompressionPauseStop:
                        if (!isNewStartStopReportInterval)
                        {
                            var last = startStopReportIntervals.Count - 1;
                            DateTime startOfReport = startStopReportIntervals[last].Item1;
                            startStopReportIntervals[last] = new Tuple<DateTime, DateTime>(startOfReport, cprEvent.DateTime);
                            isNewStartStopReportInterval = true;
                        }
                        else if (startStopReportIntervals.Count == 0)
                        {
                            // A stop before any start means CPR was running from the beginning.
                            // Example: Stop@5 as the first marker gives (MinValue,5). A stop after
                            // a closed interval is ignored.
                            startStopReportIntervals.Add(new Tuple<DateTime, DateTime>(DateTime.MinValue, cprEvent.DateTime));
                        }
                        break;
                }
            }
        }

        private static void CalcAdditionalOverallStatistics(ICprStatisticsInterval interval, ICaseEntity caseEntity)
        {
            // Counts both Shock and DefibrillatorShock events across the whole case.
            interval.ShockCount = caseEntity.Events.Count(evt => evt.Type == EventType.Shock || evt.Type == EventType.DefibrillatorShock);
            // ROSC counts as present if the case's cardiac ROSC field is Yes or if any case event
            // has the ROSC CPR meaning.
            interval.AnyROSC = caseEntity.Cardiac.ROSC == CardiacROSC.Yes || caseEntity.Events.Any(evt => evt.GetCPRMeaning() == EventCPRMeaning.ROSC);
        }

        private static void CalculateTrueCPRRelatedStatistics(ICprStatisticsIntervals intervals, IEnumerable<ITrueCPRCompressionEntity> compressions, ICollection<Tuple<DateTime, DateTime>> startStopReportIntervals, ICollection<Tuple<DateTime, DateTime>> roscIntervals)
        {
            // Keeps compressions inside some start/stop interval (or all of them when there are no
            // such intervals) and outside every ROSC interval, with inclusive bounds. Example:
            // start/stop (10,20) and ROSC (15,17) keep 12, drop 16 and drop 25.
            List<ITrueCPRCompressionEntity> trueCPRCompressions = compressions.Where(c => (startStopReportIntervals.Count == 0 || startStopReportIntervals.Any(i => i.Item1 <= c.DeviceTime && i.Item2 >= c.DeviceTime)) && (roscIntervals.Count == 0 || !roscIntervals.Any(i => i.Item1 <= c.DeviceTime && i.Item2 >= c.DeviceTime))).ToList();

            // Settings are read once and shared by every interval and by the overall pass.
            IFeatureSpecificSettings featureSpecificSettings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings;
            ICprAnalysisSettings cprAnalysisSettings = featureSpecificSettings.CPRAnalysisSettings;
            short compressionDepthMin = cprAnalysisSettings.TrueCprConfiguration.CompressionDepthMin;
            short compressionDepthMax = cprAnalysisSettings.TrueCprConfiguration.CompressionDepthMax;
            int compressionRateMin = cprAnalysisSettings.CprConfiguration.CompressionRateMin;
            int compressionRateMax = cprAnalysisSettings.CprConfiguration.CompressionRateMax;
            // When this feature is enabled, a compression also needs good recoil to count as a
            // good compression.
            bool isRecoilEnabled = featureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(TraitTypeEnum.DisplayRecoilData);

            foreach (ICprStatisticsInterval interval in intervals)
                CalculateTrueCPRRelatedStatistics(interval, trueCPRCompressions, compressionDepthMin, compressionDepthMax, compressionRateMin, compressionRateMax, isRecoilEnabled);

            // The overall pass sets overallStatistics so that it ignores the time window and uses
            // every filtered compression.
            CalculateTrueCPRRelatedStatistics(intervals.OverallStatistics, trueCPRCompressions, compressionDepthMin, compressionDepthMax, compressionRateMin, compressionRateMax, isRecoilEnabled, overallStatistics: true);
        }

        /// <summary>
        /// Aggregates one interval's TrueCPR figures from the compressions in its window and
        /// overwrites the matching interval properties.
        /// </summary>
        private static void CalculateTrueCPRRelatedStatistics(ICprStatisticsInterval interval, IEnumerable<ITrueCPRCompressionEntity> compressions, short depthTargetMin, short depthTargetMax, double rateTargetMin, double rateTargetMax, bool isRecoilEnabled, bool overallStatistics = false)
        {
            int count = 0;
            int inTargetDepthCount = 0;
            int goodRecoilCount = 0;
            int heightSum = 0;
            int heightCount = 0;
            double heightRatioSum = 0;
            int xHeightSum = 0;
            int xHeightCount = 0;
            double xHeightRatioSum = 0;
            int goodCompressionCount = 0;

            // Both window bounds are inclusive, so a compression exactly on a boundary shared by
            // two intervals is counted in both.
            ITrueCPRCompressionEntity[] calculatedCompressions = compressions.Where(c => overallStatistics || (c.DeviceTime >= interval.StartTime && c.DeviceTime <= interval.EndTime)).ToArray();

            foreach (ITrueCPRCompressionEntity c in calculatedCompressions)
            {
                count++;
                bool isInTargetDepth = c.Depth >= depthTargetMin && c.Depth <= depthTargetMax;
                if (isInTargetDepth)
                    inTargetDepthCount++;

                if (c.GoodRecoil)
                    goodRecoilCount++;

                // A chest height of zero or less is treated as missing. It is left out of both the
                // average height and the depth ratio, which also avoids dividing by zero.
                if (c.ChestHeightHMethod > 0)
                {
                    heightCount++;
                    heightSum += c.ChestHeightHMethod;
                    // The ratio is computed in floating point. Example: depth 50 with height 200
                    // adds 0.25.
                    heightRatioSum += (double)c.Depth / c.ChestHeightHMethod;
                }

                if (c.ChestHeightXDimension > 0)
                {
                    xHeightCount++;
                    xHeightSum += c.ChestHeightXDimension;
                    xHeightRatioSum += (double)c.Depth / c.ChestHeightXDimension;
                }

                // A good compression needs target depth and a rate within the inclusive rate
                // range. Recoil is required only when the recoil feature is enabled.
                if (isInTargetDepth && c.Rate >= rateTargetMin && c.Rate <= rateTargetMax)
                {
                    if (!isRecoilEnabled || c.GoodRecoil)
                        goodCompressionCount++;
                }
            }

            // Only the element at index 1 of the returned depth statistics is used, and it is
            // stored as the median.
            var depthStatistics = Statistics.CalculateDepthStatistics(calculatedCompressions.Select(c => c.Depth).ToList());

            interval.CompressionDepthMedian = depthStatistics[1];
            interval.TrueCPRCompressionCount = count;
            interval.InTargetDepthCompressionCount = inTargetDepthCount;
            interval.FullRecoilCompressionCount = goodRecoilCount;
            // Integer division truncates before the cast to short. Example: heights 200 and 201
            // give 401/2 = 200. An interval with no valid heights gets 0.
            interval.AverageChestHeightHMethod = heightCount == 0 ? (short)0 : (short)(heightSum / heightCount);
            interval.AverageChestHeightXDimension = xHeightCount == 0 ? (short)0 : (short)(xHeightSum / xHeightCount);
            interval.AverageChestHeightRatioHMethod = heightCount == 0 ? 0 : heightRatioSum / heightCount;
            interval.AverageChestHeightRatioXDimension = xHeightCount == 0 ? 0 : xHeightRatioSum / xHeightCount;
            interval.GoodCompressionCount = goodCompressionCount;
        }

        /// <summary>
        /// The episode reference is disposed when the using block ends, after the sample number has
        /// been converted to device time.
        /// </summary>
        private static DateTime GetEndOfValidSignal(IReportEntity report, LeadId leadId)
        {
            using (IDeviceEpisodeReference deviceEpisodeReference = report.CreateDeviceEpisodeReference())
            {
                var waveform = new LeadWaveform(deviceEpisodeReference.Value, leadId);
                long lastValidSampleNumber = GetLastValidSample(waveform);
                if (lastValidSampleNumber < 0)
                    return DateTime.FromOADate(0);

                return waveform.SampleNumberToDeviceTime(lastValidSampleNumber);
            }
        }

        /// <summary>
        /// Scans segments from last to first and each segment's samples backwards. The first sample
        /// not equal to the invalid marker gives its absolute number, the segment start plus the
        /// index. Example: start 1000 and index 7 give 1007. Returns -1 when no valid sample
        /// exists.
        /// </summary>
        private static long GetLastValidSample(LeadWaveform waveform)
        {
            foreach (WaveformParser.IWaveformSegment segment in Enumerable.Reverse(waveform.Segments))
            {
                IList<short> samples = segment.Samples;

                for (int i = samples.Count - 1; i >= 0; i--)
                    if (samples[i] != Constants.WaveformSampleValueInvalid)
                        return segment.Interval.StartSample + i;
            }

            return -1;
        }

        private static void LoadUserEnteredData(IReportEntity report, ICprStatisticsIntervals intervals)
        {
            // Bound events are fetched once and reused for every interval lookup.
            var reportEvents = report.SelectBoundEvents();

            foreach (ICprStatisticsInterval interval in intervals)
                LoadUserEnteredData(reportEvents, interval);
        }

        private static void LoadUserEnteredData(ICaseEventList reportEvents, ICprStatisticsInterval interval)
        {
            long runtimeEventId = interval.StopEventRuntimeId;
            // Intervals without a stop event carry the empty runtime id and keep their
            // user-entered fields unchanged.
            if (runtimeEventId == Constants.EmptyRuntimeEntityId)
                return;

            // The event is looked up by runtime id alone, paired with the empty persistent id. A
            // missing event aborts the whole calculation with a DataModelException.
            ICaseEventEntity cprStopEvent = reportEvents.ById(new EntityId(Constants.EmptyPersistentEntityId, runtimeEventId));
            if (cprStopEvent == null)
                throw new DataModelException(Resources.NonLocalizableStrings.EventWasNotFoundByItsIdException);

            // Each of the three user-entered strings defaults to an empty string when the stop
            // event does not hold that value.
            interval.ReasonCPRStopped = cprStopEvent.GetStringEventValueOrDefault(EventValue.Int32_0502, string.Empty);
            interval.ResponsibleForCPR = cprStopEvent.GetStringEventValueOrDefault(EventValue.Int32_0503, string.Empty);
            interval.Comments = cprStopEvent.GetStringEventValueOrDefault(EventValue.Int32_0504, string.Empty);
        }

        /// <summary>
        /// The order of the checks matters: success of either status wins, then both not processed,
        /// then either unsupported, then the exact inadequate pair. Example: InadequateImpedance
        /// with VDAC NotProcessed matches none of these and becomes UnexpectedCVDACError.
        /// </summary>
        private static CPRAlgorithmResult GetErrorCodeByCVDACStatus(ICVDACResultEntity cvdacResult)
        {
            CDACStatus cdacStatus = cvdacResult.CDACProcessingStatus;
            VDACStatus vdacStatus = cvdacResult.VDACProcessingStatus;

            if (cdacStatus.IsSuccessful() || vdacStatus.IsSuccessful())
                return CPRAlgorithmResult.Succeeded;

            if (cdacStatus == CDACStatus.NotProcessed && vdacStatus == VDACStatus.NotProcessed)
                return CPRAlgorithmResult.NotProcessedWithCVDAC;

            if (cdacStatus == CDACStatus.UnsupportedModel || vdacStatus == VDACStatus.UnsupportedModel)
                return CPRAlgorithmResult.UnsupportedDevice;

            if (cdacStatus == CDACStatus.InadequateImpedance && vdacStatus == VDACStatus.InadequateCO2)
                return CPRAlgorithmResult.InadequateImpedanceAndCO2;

            return CPRAlgorithmResult.UnexpectedCVDACError;
        }

        private static IStatisticalAnalysis CreateSAC(CPRReportType statisticsType, CPRReportViewMode statisticsCalculationMode)
        {
            ICprAnalysisSettings cprSettings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings;
            // A new licensed COM instance is created on each call, so no engine settings carry
            // over between calculations.
            IStatisticalAnalysis sac = LicensedComHelper.CreateInstance<IStatisticalAnalysis>(typeof(StatisticalAnalysisClass).GUID, CPRAnalysisLicenseKey);

            // The view mode applies only to ByPeriod; ByMinute leaves the engine's own ReportMode.
            if (statisticsType == CPRReportType.ByPeriod)
                sac.ReportMode = (int)statisticsCalculationMode;

            // All threshold and minimum values are copied from the configured settings on every
            // call.
            ISacSettings sacSettings = cprSettings.SacSettings;
            sac.CompressionPauseThresholdTimeSec = sacSettings.CompressionPauseThresholdSec;
            sac.CompressionsBoundaryOffsetTimeSec = sacSettings.CompressionsBoundaryOffsetTime;
            sac.CprPauseThresholdTimeSec = sacSettings.CPRPauseThresholdSec;
            sac.MinCumulativeCprOrCompressionDetectedTimeSec = sacSettings.MinimumTimeInterval;
            sac.MinSequentialCompressions = sacSettings.MinimumCompressions;
            sac.MinCumulativeVentilationTimeSec = sacSettings.MinimumTimeIntervalVentilation;

            return sac;
        }

        private static void LoadCPREventValue(ICprEvent cprEvent, ICaseEventEntity caseEvent, IEventValueEntityTemplate valueTemplate)
        {
            // Template values whose type maps to CPR_EVENT_VALUE_RESULTS_UNKNOWN have no CPR
            // counterpart and are skipped.
            CprEventValue cprEventValueType = valueTemplate.ValueType.ToCPREventValueType();
            if (cprEventValueType == CprEventValue.CPR_EVENT_VALUE_RESULTS_UNKNOWN)
                return;

            IEventValueEntity caseEventValue = caseEvent.Values.ByType(valueTemplate.ValueType);
            object valueToSet;
            if (caseEventValue != null)
            {
                valueToSet = caseEventValue.Value;
            }
            else
            {
                // A value missing from the event gets a default from its data type. Any other data
                // type throws, and because TransformCaseEventsToCPREvents runs outside the try
                // block, that exception propagates from CalculateStatistics.
                switch (valueTemplate.DataType)
                {
                    case EventValueDataType.Int32:
                        valueToSet = 0;
                        break;
                    case EventValueDataType.Boolean:
                        valueToSet = false;
                        break;
                    case EventValueDataType.String:
                        valueToSet = null;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // The engine receives every value as an invariant-culture string. For the defaults, 0
            // becomes "0", false becomes "False" and null becomes an empty string.
            cprEvent.SetEventValue(cprEventValueType, Convert.ToString(valueToSet, System.Globalization.CultureInfo.InvariantCulture));
        }

    }
}
