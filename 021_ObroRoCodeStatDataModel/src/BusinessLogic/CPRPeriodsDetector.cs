using System;
using System.Globalization;
using System.Linq;

using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Detects CPR Periods on the Event-Level.
    /// <para>
    /// Detect Stop-Work-Boundaries on 
    /// <see cref="ObroRo.Interop.LifenetInterfaceDefs.EventType.eIECPRAnnotationText"/> Events with the value <see cref="EventCPRMeaning.Stop"/>.
    /// </para>
    /// </summary>
    /// <exception cref="ArgumentNullException">Thrown if the given Report ist NULL.
    /// </exception>
    public static class CPRPeriodsDetector
    {
        /// <summary>
        /// Run the Autodetection.
        /// </summary>
        public static void DetectCPRPeriods(ICprEvents cprEvents, IReportEntity report)
        {
            DetectStopReportEvent(cprEvents, report, true);
            DetectCprBoundaries(cprEvents, report);
        }

        /// <summary>
        /// Run detection of the Stop-Report Auto-Generated Boundary event. <para/>
        /// The Detection is restricted if this setting is switched on in the configuration
        /// (<see cref="ICprAnalysisSettings.ReportDurationLimitEnabled"/>) and the configured CPR Report
        /// duration value (<see cref="ICprAnalysisSettings.ReportDurationLimit"/>) is passed. <para/>
        /// The Stop-Report Auto Annotation will be set to the last CC-Segment within the configured
        /// duration <see cref="ICprAnalysisSettings.ReportDurationLimit"/>.
        /// </summary>
        /// <param name="cprEvents">
        /// An <see cref="ICprEvents"/> object
        /// into which the newly detected CPR Boundary events will be added.
        /// </param>
        /// <param name="report">
        /// The <see cref="IReportEntity"/> for which the new boundary is detected.
        /// </param>
        /// <param name="forceLimit">
        /// Enforces the Stop-Report-Autodetection to be switch on (danger!)             
        /// </param>
        public static void DetectStopReportEvent(ICprEvents cprEvents, IReportEntity report, bool forceLimit = false)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }
            // Reports without CPR data never get an automatic stop marker, and their existing stop
            // events are left as they are.
            if (!report.HasCPRData)
            {
                return; // Don't set any Auto-Generated Stop Event if no CPR Data
            }
            var existingCprStopEvents = report.SelectBoundEvents()
                .Where(e => e.Type == EventType.eIECPRAnnotationText)
                .Where(e => e.GetCPRMeaning() == EventCPRMeaning.Stop);

            // Without forceLimit, any existing stop event blocks detection. With forceLimit, only
            // stop events whose Boolean0505 value is false or missing block it, so events
            // flagged true are deleted and recreated.
            if (existingCprStopEvents.Any(e => !forceLimit || !e.GetBooleanEventValueOrDefault(EventValue.Boolean0505, false)))
            {
                return; // There exist a Stop CPR report event by clinicians. We do not auto-stop the report.
            }
            // Stop events are deleted before any limit is known, so if neither setting produces a
            // limit the report ends up with no stop event.
            DeleteStopCprReportEvents(report);

            // Analyse the last chest-compression
            var settings = ApplicationWideServices.Lookup<IConfigurationService>()
                .Configuration.FeatureSpecificSettings.CPRAnalysisSettings;

            DateTime? limit = null;

            if (settings.ReportDurationLimitEnabled)
            {
                TimeSpan maxDuration = TimeSpan.FromMinutes(settings.ReportDurationLimit);
                // ReportDurationLimit is in minutes and is compared in days. For example, 30
                // minutes is about 0.0208 days; a longer record gets a limit of report start plus
                // 30 minutes.
                if (report.ParentDevicePatientRecord.DurationInDays > maxDuration.TotalDays)
                {
                    limit = report.GetReportStartDeviceTime() + maxDuration;
                }
            }

            // Without compressions this rule adds nothing, and the duration limit alone decides.
            if (settings.StopReportOnLastChestCompression
                && report.CPRData.Compressions.Any())
            {
                var lastCC = report.CPRData.Compressions.Last();
                // Example: the last compression is at 10:00:00 and the offset is 2 s, so the
                // proposed limit is 10:00:02.5.
                DateTime proposedLimit = lastCC.DeviceTime.AddSeconds(settings.SacSettings.CompressionsBoundaryOffsetTime + 0.5);
                // When both rules apply, the earlier of the two limits wins.
                limit = !limit.HasValue//is there already a limit? 
                    ? proposedLimit // there is no limit, a new limit comes from last CC
                    : (limit.Value < proposedLimit // is new report limit is less than old
                        ? limit.Value // use this limit
                        : proposedLimit); // else use the CC 
            }

            if (!limit.HasValue)
            {
                return; // No report limit found.
            }
            var cprEvent = cprEvents.Add(limit.Value, CprEventType.CPR_EVENT_STOP_CPR);
            cprEvent.SetEventValue(CprEventValue.EventValue04, true.ToString(CultureInfo.InvariantCulture));
        }


        /// <summary>
        /// Detect CPR-Boundaries on 
        /// <see cref="CPRSampleState.Valid"/> Samples. 
        /// Take an offset <see cref="ICprAnalysisSettings.CompressionsBoundaryOffsetTime"/> into account.
        /// Ignore gaps between compressions which are smaller then 
        /// <see cref="ICprAnalysisSettings.CPRPauseThresholdSec"/>
        /// </summary>
        /// <param name="cprEvents">
        /// An <see cref="ICprEvents"/> object
        /// into which the newly detected CPR Boundary events will be added.
        /// </param>
        /// <param name="report">
        /// The <see cref="IReportEntity"/> for which the new boundary is detected.
        /// </param>
        private static void DetectCprBoundaries(ICprEvents cprEvents, IReportEntity report)
        {
            var settings = ApplicationWideServices.Lookup<IConfigurationService>()
                .Configuration.FeatureSpecificSettings.CPRAnalysisSettings;

            var cvdacResult = report.CPRData.CVDACResult;

            var hasValue = false;
            Compression boundaryStart = default(Compression);
            Compression boundaryEnd = default(Compression);
            // A gap equal to the threshold already splits the period. A negative gap, from a
            // compression earlier than the previous one, never reaches it.
            var threshold = TimeSpan.FromSeconds(settings.SacSettings.CPRPauseThresholdSec);
            var offset = settings.SacSettings.CompressionsBoundaryOffsetTime;

            var validIntervals = report.CPRData.CVDACResult.CPRSamplePoints
                .SelectIntervals(CPRIntervalFilter.ValidDataState);
            // Example: with a 3 s threshold, compressions at 0, 1, 2, 6 and 7 s give the periods
            // 0–2 s and 6–7 s. Starts move back by the offset and ends move forward by it.
            foreach (var cc in report.CPRData.Compressions)
            {
                var ccTime = cc.DeviceTime;
                if (!hasValue)
                {
                    boundaryStart = cc;
                    boundaryEnd = cc;
                    hasValue = true;
                    continue;
                }
                // We have to check, if the pause is exceeded.
                if (ccTime - boundaryEnd.DeviceTime >= threshold)
                {
                    AddAutoCreatedCPRAnnotation(cprEvents, report, PreProcessDate(boundaryStart, -offset, validIntervals, cvdacResult), CprEventType.CPR_EVENT_USER_CPR_ON);
                    AddAutoCreatedCPRAnnotation(cprEvents, report, PreProcessDate(boundaryEnd, offset, validIntervals, cvdacResult), CprEventType.CPR_EVENT_USER_CPR_OFF);
                    boundaryStart = cc;
                }
                boundaryEnd = cc;
            }
            // This closes the last open period. With no compressions, hasValue stays false and no
            // boundaries are added.
            if (hasValue)
            {
                AddAutoCreatedCPRAnnotation(cprEvents, report, PreProcessDate(boundaryStart, -offset, validIntervals, cvdacResult), CprEventType.CPR_EVENT_USER_CPR_ON);
                AddAutoCreatedCPRAnnotation(cprEvents, report, PreProcessDate(boundaryEnd, offset, validIntervals, cvdacResult), CprEventType.CPR_EVENT_USER_CPR_OFF);
            }
        }

        /// <summary>
        /// Find Intersection of the <see cref="WaveformIntervalList"/>
        /// with the Sample position of the given <see cref="Compression"/>;         
        /// </summary>
        /// <returns>
        /// A time of a <see cref="Compression"/> plus an offset <paramref name="offset"/>; 
        /// does consider the offset.
        /// </returns>
        private static DateTime PreProcessDate(Compression compression, float offset, IWaveformIntervalList validIntervals,
            ICVDACResultEntity cvdacResult)
        {
            // A compression within 20 ms of a valid interval counts as inside it.
            const double EPS = 20.0;//number of milliseconds -> 20ms -> 50Hz
            DateTime dateTime = compression.DeviceTime;
            foreach (WaveformInterval validInterval in validIntervals)
            {
                DateTime intervalStart = cvdacResult.SampleNumberToDeviceTime(validInterval.FirstSample, true);
                DateTime intervalEnd = cvdacResult.SampleNumberToDeviceTime(validInterval.LastSample, true);
                TimeInterval interval = new TimeInterval(intervalStart, intervalEnd - intervalStart);
                if (!interval.Contains(dateTime) && !interval.Contains(dateTime.AddMilliseconds(EPS)) && !interval.Contains(dateTime.AddMilliseconds(-EPS)))
                {
                    // The break relies on intervals coming in ascending start order. After the
                    // first interval that starts past the compression, no later one can contain
                    // it.
                    if (interval.StartTime > dateTime)
                    {
                        break;
                    }
                    continue;
                }
                if (offset < 0)
                {
                    // Example: a compression at 10:00:05 with offset −2 s in an interval starting
                    // at 10:00:04 is clamped to 10:00:04.020.
                    DateTime result = dateTime.AddSeconds(offset);
                    DateTime minResult = interval.StartTime.AddMilliseconds(EPS);
                    return result > minResult ? result : minResult;
                }
                if (offset > 0)
                {
                    DateTime result = dateTime.AddSeconds(offset);
                    // A positive offset is clamped to 20 ms before the interval end, so the end
                    // marker stays inside valid data.
                    DateTime maxResult = interval.EndTime.AddMilliseconds(-EPS);
                    return result < maxResult ? result : maxResult;
                }
                return dateTime;
            }
            // Outside every valid interval, the offset is applied without clamping.
            return dateTime.AddSeconds(offset);
        }

        /// <summary>
        /// Add an Automatically CPR Interval Bound to the 
        /// <see cref="ICprEvents"/> collection.        
        /// </summary>
        /// <param name="cprEvents">The CPR events collection</param>
        /// <param name="report">The Report to which the event will associated</param>
        /// <param name="eventDeviceTime">Time in Device Time; will be corrected if it precedes the sample zero time.</param>
        /// <param name="eventType">Event Type</param>
        private static void AddAutoCreatedCPRAnnotation(ICprEvents cprEvents, IReportEntity report, DateTime eventDeviceTime, CprEventType eventType)
        {
            // Markers are never placed before sample zero. Any earlier time is moved onto it.
            if (eventDeviceTime < report.CPRData.CVDACResult.SampleZeroDeviceTime)
            {
                eventDeviceTime = report.CPRData.CVDACResult.SampleZeroDeviceTime;
            }

            var cprEvent = cprEvents.Add(eventDeviceTime, eventType);
            cprEvent.SetEventValue(CprEventValue.EventValue04, true.ToString());
        }

        /// <summary>
        /// Delete the existing Stop-Report events of the Report.
        /// We need this method to created the Annotation more 
        /// then once (Multi-Mode).
        /// </summary>
        private static void DeleteStopCprReportEvents(IReportEntity report)
        {
            // ToArray takes a snapshot, so deleting events does not alter the sequence being
            // enumerated.
            var stopEvents = report.SelectBoundEvents()
                .Where(e => e.Type == EventType.eIECPRAnnotationText)
                .Where(e => e.GetCPRMeaning() == EventCPRMeaning.Stop)
                .ToArray();

            foreach (var stopEvent in stopEvents)
            {
                report.ParentDevicePatientRecord.ParentCase.Events.Delete(stopEvent);
            }
        }
    }
}
