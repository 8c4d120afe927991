using System;
using System.Globalization;
using System.Linq;
using ObroRo.CodeStat.CprAnalysis.Algorithm.Compression;
using ObroRo.CodeStat.CprAnalysis.Algorithm.Impedance;
using ObroRo.CodeStat.CprAnalysis.Entities;
using ObroRo.CodeStat.CprAnalysis.Exceptions;
using ObroRo.CodeStat.CprAnalysis.Providers;
using ObroRo.CodeStat.CprAnalysis.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRStatistics;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis
{
    /// <summary>
    /// Annotates a report's CPR data from its device episode: the valid and CPR-prompted samples and
    /// the compressions found in the impedance signal (CDAC), the TrueCPR compressions, and the CPR
    /// periods and report stop found from the compressions.
    /// </summary>
    public static class CprAlgorithm
    {
        /*-------------------------------------------------------------------*/
        /// <summary>
        /// Annotates everything the episode holds, at the default compression detection sensitivity.
        /// </summary>
        public static void RecalculateCPRData(IReportEntity report)
        {
            RecalculateCPRData(report, 1.0, true, true, true, true, true);
        }

        /*-------------------------------------------------------------------*/
        /// <summary>
        /// A CDAC failure is recorded in the CVDAC result's status, not thrown; only an unexpected
        /// one is logged. The ventilation (VDAC) and ROSC annotations have no detector here and keep
        /// their existing data.
        /// </summary>
        public static void RecalculateCPRData(
            IReportEntity report,
            double cdacSensitivity,
            bool reannotateCompressions,
            bool reannotateVentilations,
            bool reannotatePeriods,
            bool reannotateTrueCPRCompressions,
            bool reannotateRoscEvents)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            ICPRDataEntity cprData = report.CPRData;

            if (reannotateTrueCPRCompressions && cprData.HasTrueCPRData)
            {
                AnnotateTrueCPRCompressions(report);
            }

            if (reannotateCompressions && cprData.HasCVDACResult)
            {
                AnnotateCompressions(report, cdacSensitivity);
            }

            if (reannotatePeriods)
            {
                var cprEvents = new CprEvents();
                CPRPeriodsDetector.DetectCPRPeriods(cprEvents, report);
                DeleteAutoCreatedPeriodEvents(report);
                AddCPRAnnotations(report, cprEvents);
                cprData.AreCPRPeriodsAnnotated = true;
            }
        }

        /*-------------------------------------------------------------------*/
        /// <summary>
        /// Adds the automatic report stop where the configured report duration limit (or the last
        /// compression) ends the report; a stop already in the report is kept.
        /// </summary>
        public static void LimitCPRReportDuration(IReportEntity report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            var cprEvents = new CprEvents();
            CPRPeriodsDetector.DetectStopReportEvent(cprEvents, report);
            AddCPRAnnotations(report, cprEvents);
        }

        /*-------------------------------------------------------------------*/
        static void AnnotateCompressions(IReportEntity report, double cdacSensitivity)
        {
            ICVDACResultEntity cvdacResult = report.CPRData.CVDACResult;
            try
            {
                using (IDeviceEpisodeReference episodeReference = report.CreateDeviceEpisodeReference())
                {
                    IDeviceEpisode deviceEpisode = episodeReference.Value;

                    // Sample zero is the report's power-on, the same origin the impedance lead's
                    // samples are counted from.
                    CprSamplePointsEx samplePoints = new ValidImpedanceDetector().Run(deviceEpisode, deviceEpisode.Report().PowerOnDateTime);
                    ContinuousWave wave = WaveProvider.FromDeviceEpisode(deviceEpisode, samplePoints).LoadContinuousWave(LeadId.Impedance);
                    var detector = new CompressionDetector();
                    int[] compressions = detector.Run(wave, cdacSensitivity).ToArray();

                    ICPRSamplePointsEntity samplePointsEntity = cvdacResult.CPRSamplePoints;
                    // The valid and prompted states are replaced; user-created C events and all V
                    // events are kept, earlier CDAC events (and their deletions) are dropped.
                    var flags = new CPRSamplePointFlags[samplePoints.Count];
                    for (int i = 0; i < flags.Length; i++)
                    {
                        bool valid, promptingForCpr;
                        samplePoints.GetValues(i, out valid, out promptingForCpr);
                        CPRSamplePointInfo old = samplePointsEntity.GetSamplePointInfo(i);
                        flags[i] = CPRSamplePointFlagsExtensions.ComposeFlags(
                            valid,
                            promptingForCpr,
                            old.CEventType == CPREventCType.UserCreated ? CPREventCType.UserCreated : CPREventCType.NoEvent,
                            old.VEventType);
                    }

                    cvdacResult.SampleZeroDeviceTime = samplePoints.SampleZeroDateTime;
                    cvdacResult.SampleRateHz = samplePoints.RatePerSec;
                    samplePointsEntity.Load(flags);
                    foreach (int sampleNumber in compressions)
                    {
                        samplePointsEntity.AddCDACEventC(sampleNumber);
                    }

                    cvdacResult.CDACAlgorithmVersion = detector.Version;
                    cvdacResult.CDACProcessingStatus = CDACStatus.Successfully;
                }
            }
            catch (ImpedanceDataException)
            {
                cvdacResult.CDACProcessingStatus = CDACStatus.InadequateImpedance;
            }
            catch (DeviceModelException)
            {
                cvdacResult.CDACProcessingStatus = CDACStatus.UnsupportedModel;
            }
            catch (Exception e)
            {
                LogHelper.Logger.LogError(e);
                cvdacResult.CDACProcessingStatus = CDACStatus.Unexpected;
            }
        }

        /*-------------------------------------------------------------------*/
        /// <summary>
        /// The compressions measured by the TrueCPR device (of this report, or of the TrueCPR
        /// reports merged into it) replace the report's TrueCPR compressions.
        /// </summary>
        static void AnnotateTrueCPRCompressions(IReportEntity report)
        {
            ITrueCPRCompressionList trueCPRCompressions = report.CPRData.TrueCPRCompressions;
            IReportEntity[] trueCPRReports = report.Type == ReportType.REPORT_TYPE_TRUE_CPR
                ? new[] { report }
                : report.SelectSecondaryReports(r => r.Type == ReportType.REPORT_TYPE_TRUE_CPR);

            trueCPRCompressions.Erase(c => true);
            foreach (IReportEntity trueCPRReport in trueCPRReports)
            {
                using (IDeviceEpisodeReference episodeReference = trueCPRReport.CreateDeviceEpisodeReference())
                {
                    var statistics = new Statistics();
                    statistics.AttachPDO(episodeReference.Value);
                    statistics.DetectCompressions();

                    DateTime powerOn = episodeReference.Value.Report().PowerOnDateTime;
                    foreach (var c in statistics.Compressions)
                    {
                        trueCPRCompressions.AddTrueCPRCompression(
                            powerOn.AddSeconds(c.SampleNumber / statistics.SampleRateHz),
                            c.GoodRecoil, c.Depth, c.Force, c.ChestHeightHMethod, c.ChestHeightXDimension, c.Rate);
                    }
                }
            }

            trueCPRCompressions.Sort();
        }

        /*-------------------------------------------------------------------*/
        /// <summary>
        /// Period boundaries made by an earlier annotation go before new ones are added; the
        /// periods entered by the user stay.
        /// </summary>
        static void DeleteAutoCreatedPeriodEvents(IReportEntity report)
        {
            var autoCreated = report.SelectBoundEvents()
                .Where(e => e.GetCPRMeaning() == EventCPRMeaning.CPRPeriodStart || e.GetCPRMeaning() == EventCPRMeaning.CPRPeriodStop)
                .Where(e => e.GetBooleanEventValueOrDefault(EventValue.Boolean0505, false))
                .ToArray();

            foreach (ICaseEventEntity caseEvent in autoCreated)
            {
                report.ParentDevicePatientRecord.ParentCase.Events.Delete(caseEvent);
            }
        }

        /*-------------------------------------------------------------------*/
        /// <summary>
        /// Turns the boundaries found by the periods detector into CPR annotation events bound to
        /// the report.
        /// </summary>
        static void AddCPRAnnotations(IReportEntity report, ICprEvents cprEvents)
        {
            foreach (ICprEvent cprEvent in cprEvents)
            {
                EventCPRMeaning meaning;
                EventValue autoCreatedValue;
                switch (cprEvent.Type)
                {
                    case CprEventType.CPR_EVENT_STOP_CPR:
                        meaning = EventCPRMeaning.Stop;
                        autoCreatedValue = EventValue.Boolean0505;
                        break;
                    case CprEventType.CPR_EVENT_USER_CPR_ON:
                        meaning = EventCPRMeaning.CPRPeriodStart;
                        autoCreatedValue = EventValue.Boolean0505;
                        break;
                    case CprEventType.CPR_EVENT_USER_CPR_OFF:
                        meaning = EventCPRMeaning.CPRPeriodStop;
                        autoCreatedValue = EventValue.Boolean0505;
                        break;
                    default:
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                            NonLocalizableStrings.UnexpectedEventGeneratedByPeriodsDetectorFormatString, cprEvent.Type, cprEvent.DateTime));
                }

                ICaseEventEntity caseEvent = report.ParentDevicePatientRecord.ParentCase.Events.CreateNewReportBound(
                    EventType.eIECPRAnnotationText, report, cprEvent.DateTime);
                caseEvent.Values.GetByTypeOrCreateNew(EventValue.String0500).ValueString = meaning.GetAlias();
                caseEvent.Values.GetByTypeOrCreateNew(autoCreatedValue).ValueBoolean = true;
            }
        }
    }
}
