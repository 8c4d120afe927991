using System;
using System.Linq;
using ObroRo.CodeStat.IncomingDataProcessor;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Incoming case correction (035): an external case comes out of IncomingDataProcessor.ProcessCase
    /// with its faults mended and its CPR data annotated.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class IncomingDataProcessorTests
    {
        private static IReportEntity Lp20Report()
        {
            // An LP20 episode records impedance at twice its true scale (1000 counts per ohm).
            short[] impedance = CprTestData.Impedance(60, 10, 40, 100);
            return CprTestData.NewReport(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY,
                CprTestData.ImpedanceEpisode(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY, "LP20", impedance));
        }

        private static int ImpedanceCountsPerUnit(IReportEntity report, out string converterVersion)
        {
            using (var episode = report.CreateDeviceEpisodeReference())
            {
                IWaveform impedance;
                episode.Value.Report().Waveforms().FindLead(CprTestData.ImpedanceLeadId, out impedance);
                converterVersion = episode.Value.ConverterVersion;
                return impedance.CountsPerUnit;
            }
        }

        [Fact]
        public void AnExternalCaseComesOutMendedAndAnnotated()
        {
            IReportEntity report = Lp20Report();
            IDevicePatientRecordEntity record = report.ParentDevicePatientRecord;

            IncomingDataProcessor.ProcessCase(record.ParentCase, CaseOrigin.External);

            // The impedance scale is halved and the episode marked as corrected.
            string converterVersion;
            Assert.Equal(500, ImpedanceCountsPerUnit(report, out converterVersion));
            Assert.EndsWith("/ISC", converterVersion);
            // The record takes its power-on time and duration from the episode.
            Assert.Equal(CprTestData.PowerOn, record.PowerOnDeviceTime);
            Assert.Equal(60.0, TimeSpan.FromDays(record.DurationInDays).TotalSeconds, 3);
            // The CPR data is annotated: compressions and the CPR period they make.
            Assert.Equal(CDACStatus.Successfully, report.CPRData.CVDACResult.CDACProcessingStatus);
            Assert.InRange(report.CPRData.Compressions.Count(), 45, 52);
            Assert.True(report.CPRData.AreCPRPeriodsAnnotated);
            var periods = report.SelectBoundEvents().Cast<ICaseEventEntity>()
                .Where(e => e.GetCPRMeaning() == EventCPRMeaning.CPRPeriodStart || e.GetCPRMeaning() == EventCPRMeaning.CPRPeriodStop)
                .Select(e => (e.DeviceTime.Value - CprTestData.PowerOn).TotalSeconds)
                .ToArray();
            Assert.Equal(2, periods.Length);
            Assert.InRange(periods[0], 5, 11);
            Assert.InRange(periods[1], 39, 45);
        }

        [Fact]
        public void AnOldCdacResultKeepsTheEventOnItsFirstSample()
        {
            IReportEntity report = Lp20Report();
            // A result of CDAC version 3 with a user's compression marked on sample 0.
            ICVDACResultEntity cvdac = report.CPRData.CVDACResult;
            var flags = new CPRSamplePointFlags[60 * CprTestData.ImpedanceRateHz];
            flags[0] = CPRSamplePointFlagsExtensions.ComposeFlags(true, false, CPREventCType.UserCreated, CPREventVType.NoEvent);
            cvdac.CPRSamplePoints.Load(flags);
            cvdac.SampleRateHz = CprTestData.ImpedanceRateHz;
            cvdac.CDACAlgorithmVersion = 3;

            IncomingDataProcessor.ProcessCase(report.ParentDevicePatientRecord.ParentCase, CaseOrigin.External);

            Assert.Equal(CPREventCType.UserCreated, report.CPRData.CVDACResult.CPRSamplePoints[0].ExtractEventCType());
        }

        [Fact]
        public void ACorrectedCaseIsNotCorrectedAgainAndOtherOriginsAreLeftAsTheyCame()
        {
            IReportEntity report = Lp20Report();
            ICaseEntity caseEntity = report.ParentDevicePatientRecord.ParentCase;
            string converterVersion;

            // No correction matches a case opened from a case file.
            IncomingDataProcessor.ProcessCase(caseEntity, CaseOrigin.DeviceFile);
            Assert.Equal(1000, ImpedanceCountsPerUnit(report, out converterVersion));
            Assert.Equal(CDACStatus.NotProcessed, report.CPRData.CVDACResult.CDACProcessingStatus);

            IncomingDataProcessor.ProcessCase(caseEntity, CaseOrigin.External);
            IncomingDataProcessor.ProcessCase(caseEntity, CaseOrigin.External);
            Assert.Equal(500, ImpedanceCountsPerUnit(report, out converterVersion));
            Assert.Equal("/ISC", converterVersion);
            // Re-annotation replaces the periods it made before.
            Assert.Equal(2, report.SelectBoundEvents().Cast<ICaseEventEntity>()
                .Count(e => e.GetCPRMeaning() == EventCPRMeaning.CPRPeriodStart || e.GetCPRMeaning() == EventCPRMeaning.CPRPeriodStop));
        }
    }
}
