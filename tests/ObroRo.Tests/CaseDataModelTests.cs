/*
 * Exercises the in-memory case data model. Each test builds a fresh case with TestData.NewCase and
 * checks what its entity collections create, refuse, look up and format. Reports hang off device
 * patient records, and their CPR data feeds CPRPeriodsDetector and ReportEventSetEx. The xUnit
 * collection shares application-wide services across tests, so the CPR analysis settings read here
 * come from whatever configuration is registered there.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// The case data model (021): a case made in memory, as a repository session makes it, formatted for
    /// display; CPR periods found in a report's CPR data, and the licensed statistics engine refused; the
    /// active CPR events of a report.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseDataModelTests
    {
        [Fact]
        public void CaseWithPatientIncidentAndVitalsIsLabelledAndLocalized()
        {
            // A new case per test keeps entities and counts from one test out of another's
            // assertions.
            var @case = TestData.NewCase();
            @case.Patient.Name.FirstName = "Ann";
            @case.Patient.Name.LastName = "Lee";
            @case.Patient.Gender = PatientGender.Female;
            // EffectiveAge is asserted below to render this custom age as "45 Years", the number
            // followed by the unit's name.
            @case.Patient.CustomAge = new PatientAge { AgeValue = 45, Units = AgeUnits.Years };
            @case.Incident.IncidentLocationName = "Main Street";

            // 0x3003: the device's initial rhythm event.
            ICaseEventEntity rhythm = @case.Events.CreateNew((EventType)0x3003);
            rhythm.DeviceTime = new DateTime(2020, 1, 2, 3, 4, 5);
            // The vital belongs to the rhythm event's own Vitals collection, and ByType later
            // returns this same instance rather than a copy.
            IEventVitalEntity etCO2 = rhythm.Vitals.CreateNew(EventValue.EtCO2Numeric);
            // RawValue is stored unconverted; IsValid must be set separately for the reading to
            // count as valid.
            etCO2.RawValue = 35;
            etCO2.IsValid = true;

            Assert.Equal("45 Years", @case.Patient.EffectiveAge.ToString());
            Assert.Equal("Female", @case.Patient.Gender.ToLocalizedString());
            Assert.Equal("Main Street", @case.Incident.IncidentLocationName);
            Assert.Equal("Initial Rhythm", rhythm.GetFullSingleLineLabel());
            Assert.Same(etCO2, rhythm.Vitals.ByType(EventValue.EtCO2Numeric));
            // The unit enumerations localize to short symbols on their own, with no case or event
            // involved.
            Assert.Equal("mmHg", ETCO2_UNITS.ETCO2_UNITS_MMHG.ToLocalizedString());
            Assert.Equal("kPa", BP_UNITS.BP_UNITS_KPA.ToLocalizedString());
            Assert.Equal("°C", TEMPERATURE_UNITS.TEMPERATURE_UNITS_DEGC.ToLocalizedString());
        }

        [Fact]
        public void EventTypesAndValuesOutsideTheTemplatesAreRefused()
        {
            var @case = TestData.NewCase();
            // One valid event is created first, so the Count check below shows that the refused
            // calls added nothing.
            ICaseEventEntity rhythm = @case.Events.CreateNew((EventType)0x3003);

            // An incident milestone is no case event, and an annotation text is no vital sign.
            Assert.Throws<DataModelException>(() => @case.Events.CreateNew(EventType.EVENT_TYPE_INCIDENT_DISPATCH));
            Assert.Throws<DataModelException>(() => rhythm.Vitals.CreateNew(EventValue.String0500));
            // The counts confirm that a refused CreateNew leaves no partial entity behind: one
            // event and no vitals.
            Assert.Equal(1, @case.Events.Count);
            Assert.Equal(0, rhythm.Vitals.Count);
        }

        [Fact]
        public void EveryIncidentMilestoneHasItsLabel()
        {
            // The incident's own event collection accepts the dispatch milestone that the case
            // event collection refuses in the previous test.
            var incidentEvents = TestData.NewCase().Incident.IncidentEvents;

            // Select keeps the order of the type array, so each expected label is paired with the
            // type at the same position.
            Assert.Equal(
                new[] { "NDGE Call Receipt", "NDGE Dispatched", "NDGE Unit Mobile", "NDGE Arrive Scene", "NDGE Arrive Patient", "NDGE Depart Scene", "NDGE Arrive Destination" },
                new[]
                {
                    EventType.CallReceived, EventType.EVENT_TYPE_INCIDENT_DISPATCH, EventType.EVENT_TYPE_INCIDENT_EN_ROUTE,
                    EventType.EVENT_TYPE_INCIDENT_AT_SCENE, EventType.EVENT_TYPE_INCIDENT_AT_PATIENT,
                    EventType.EVENT_TYPE_INCIDENT_TRANSPORT, EventType.EVENT_TYPE_INCIDENT_AT_DESTINATION,
                }.Select(type => incidentEvents.CreateNew(type).GetLabel()).ToArray());
        }

        [Fact]
        public void CprPeriodsAreFoundInTheCompressionsAndTheLicensedStatisticsAreRefused()
        {
            var @case = TestData.NewCase();
            // A continuous summary report on a new device record supplies the CPRData whose CVDAC
            // result is filled in below.
            IReportEntity report = @case.DevicePatientRecords.CreateNew().Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY);
            ICVDACResultEntity cvdac = report.CPRData.CVDACResult;
            var sampleZero = new DateTime(2020, 5, 1, 10, 0, 0);
            cvdac.SampleZeroDeviceTime = sampleZero;
            // At 10 Hz, sample n lies n/10 seconds after SampleZeroDeviceTime: 1200 samples cover
            // 120 s, and sample 100 is at 10 s.
            cvdac.SampleRateHz = 10;
            cvdac.CDACProcessingStatus = CDACStatus.Successfully;

            // 120 s of valid signal; compressions every 0.6 s from 10 s to 29.8 s and from 70 s to
            // 89.8 s, so a 40 s pause splits them into two periods.
            var flags = new CPRSamplePointFlags[1200];
            // Every sample is marked valid, so only the compression flags shape the periods.
            for (int i = 0; i < flags.Length; i++)
                flags[i] = CPRSamplePointFlags.ValidDataStateFlag;
            // Starting at samples 100 and 700 and stepping by 6 up to first+198 gives compressions
            // at 10.0 to 29.8 s and 70.0 to 89.8 s. OR-ing the flag keeps each sample's valid
            // flag.
            foreach (int first in new[] { 100, 700 })
                for (int sample = first; sample < first + 200; sample += 6)
                    flags[sample] |= (CPRSamplePointFlags)CPREventCType.CDACGenerated;
            cvdac.CPRSamplePoints.Load(flags);

            var cprEvents = new CprEvents();
            // The detector writes its events into cprEvents and takes the compressions from the
            // report's CPR data.
            CPRPeriodsDetector.DetectCPRPeriods(cprEvents, report);

            var settings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings;
            // The configured boundary offset widens each period. With an offset of 1 s, for
            // example, the periods would be 9.0 to 30.8 s and 69.0 to 90.8 s.
            double offset = settings.SacSettings.CompressionsBoundaryOffsetTime;
            // Only the ON and OFF events are compared, because the detector may add other types.
            // Times are rounded to 0.1 s to absorb floating-point error.
            var periods = cprEvents.Cast<ICprEvent>()
                .Where(e => e.Type == CprEventType.CPR_EVENT_USER_CPR_ON || e.Type == CprEventType.CPR_EVENT_USER_CPR_OFF)
                .Select(e => Tuple.Create(e.Type, Math.Round((e.DateTime - sampleZero).TotalSeconds, 1)))
                .ToArray();
            Assert.Equal(new[]
            {
                Tuple.Create(CprEventType.CPR_EVENT_USER_CPR_ON, Math.Round(10 - offset, 1)),
                Tuple.Create(CprEventType.CPR_EVENT_USER_CPR_OFF, Math.Round(29.8 + offset, 1)),
                Tuple.Create(CprEventType.CPR_EVENT_USER_CPR_ON, Math.Round(70 - offset, 1)),
                Tuple.Create(CprEventType.CPR_EVENT_USER_CPR_OFF, Math.Round(89.8 + offset, 1)),
            }, periods);
            // This check covers every detected event, not only the ON and OFF ones.
            Assert.All(cprEvents.Cast<ICprEvent>(), e => Assert.Equal("True", e.GetEventValue(CprEventValue.EventValue04)));

            // The interval statistics come from the licensed analysis engine, which is refused.
            CPRStatisticsEntity statistics;
            // TryCalculate throws here rather than returning false.
            Assert.Throws<ResuscitationSuiteException>(() => CPRStatisticsEntity.TryCalculate(report.CPRData, CPRReportType.ByMinute, CPRReportViewMode.Auto, out statistics));
        }

        [Fact]
        public void ACompressionAddedBeforeTheCompressionsAreReadIsAddedOnce()
        {
            var @case = TestData.NewCase();
            ICPRDataEntity cprData = @case.DevicePatientRecords.CreateNew().Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY).CPRData;
            ICVDACResultEntity cvdac = cprData.CVDACResult;
            var sampleZero = new DateTime(2020, 5, 1, 10, 0, 0);
            cvdac.SampleZeroDeviceTime = sampleZero;
            cvdac.SampleRateHz = 10;
            cvdac.CDACProcessingStatus = CDACStatus.Successfully;
            // 100 valid samples are 10 s of signal at 10 Hz, with no compression flags.
            cvdac.CPRSamplePoints.Load(Enumerable.Repeat(CPRSamplePointFlags.ValidDataStateFlag, 100).ToArray());

            // A user's C-event on the sample at 5 s, before anything has read the compressions.
            Assert.True(cprData.AddCompression(sampleZero.AddSeconds(5)));
            // Exactly one compression at 5 s shows that reading Compressions after the add does
            // not count the same compression a second time.
            Assert.Equal(new[] { sampleZero.AddSeconds(5) }, cprData.Compressions.Select(c => c.DeviceTime).ToArray());
        }

        [Fact]
        public void AMergedReportsLeadingGapIsLongAndADeletedSecondaryReportIsUnbound()
        {
            var @case = TestData.NewCase();
            var start = new DateTime(2020, 5, 1, 10, 0, 0);
            // Three records of 10 min each: 2 h lie between the first and the second, none between the second and the third.
            IReportEntity[] reports = new[] { 0, 130, 140 }.Select(minutes =>
            {
                IDevicePatientRecordEntity record = @case.DevicePatientRecords.CreateNew();
                record.PowerOnDeviceTime = start.AddMinutes(minutes);
                // DurationInDays is a fraction of a day: 10 / 1440 ≈ 0.00694 days, which is 10
                // minutes.
                record.DurationInDays = 10 / (24.0 * 60);
                return record.Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE);
            }).ToArray();
            // The middle report is the merged one, so its secondaries lie both before and after it
            // in time.
            IReportEntity merged = reports[1];
            foreach (IReportEntity secondary in new[] { reports[0], reports[2] })
                merged.SecondaryReportBindings.Add(new ReportDPRIdPair { DevicePatientRecordId = secondary.ParentDevicePatientRecord.Id, ReportId = secondary.Id });

            // The gap before the merged report counts even though that report belongs to a
            // secondary, so the largest gap is the 2 h one.
            Assert.Equal(TimeSpan.FromHours(2), merged.GetMaxGapBetweenMergedReports());
            Assert.True(merged.ContainsLongGaps());

            // The binding to reports[0] stays in SecondaryReportBindings, but
            // SelectSecondaryReports returns only reports that still exist.
            reports[0].ParentDevicePatientRecord.Reports.Delete(reports[0]);
            Assert.Same(reports[2], Assert.Single(merged.SelectSecondaryReports()));
        }

        /// <summary>
        /// ToRaw gives 510 rather than the truncated 509, so the conversion rounds to the nearest
        /// hundredth of a centimetre.
        /// </summary>
        [Fact]
        public void ADepthIsStoredInWholeHundredthsOfACentimetre()
        {
            // 5.1 * 100 is 509.99999999999994 in floating point.
            Assert.Equal(510, UnitConverter.DepthConverter.ToRaw(5.1, DEPTH_UNITS.DEPTH_UNITS_CM));
        }

        [Fact]
        public void OfTwoRoscAnnotationsInARowOnlyTheFirstIsActive()
        {
            var @case = TestData.NewCase();
            IReportEntity report = @case.DevicePatientRecords.CreateNew().Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE);
            // The annotations are one minute apart: ROSC at 0 and 1 min, END ROSC at 2 min.
            var start = new DateTime(2020, 1, 2, 3, 0, 0);
            // 0x3058: the device's annotation, whose text gives its CPR meaning.
            ICaseEventEntity[] annotations = new[] { "ROSC", "ROSC", "END ROSC" }.Select((text, i) =>
            {
                // CreateNewReportBound ties each annotation to the report and its time, which is
                // what ReportEventSetEx reads.
                ICaseEventEntity annotation = @case.Events.CreateNewReportBound((EventType)0x3058, report, start.AddMinutes(i));
                // GetByTypeOrCreateNew creates the text value when the new annotation does not yet
                // have one.
                annotation.Values.GetByTypeOrCreateNew(EventValue.String0500).ValueString = text;
                return annotation;
            }).ToArray();

            // ReportEventSetEx is disposable, so it is used only inside the using block.
            using (var events = new ReportEventSetEx(report))
            {
                // The repeated ROSC is inactive because ROSC is already in effect. END ROSC after
                // it is active again.
                Assert.Equal(new[] { true, false, true }, annotations.Select(events.IsActive).ToArray());
            }
        }
    }
}
