/*
 * Database-backed tests of the summary reports. Each test saves its cases through a repository
 * session, loads their summaries, and passes them to the reports data session. The test then
 * checks counts, averages, percentages and incomplete-case lists, and for two reports paginates
 * them. Cases share one database across tests, so every incident and patient id carries this
 * instance's random prefix. That prefix also makes the incomplete-case ids predictable.
 */
using System;
using System.Linq;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.CaseList;
using ObroRo.CodeStat.Reports.Reports.SummaryReports.PatientSummary;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.Helpers;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// The summary reports' data of cases saved in the case database, read through 043's reports data session
    /// (DatabaseRepository → LogOn → CreateSession → CreateReportsDataRepositorySession) into 034's report data, and
    /// 025's reports made of it, against the SQL Server stand-in.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class SummaryReportDatabaseTests : DatabaseTests
    {
        /// <summary>
        /// Six hex characters and a dash; for example, "a1b2c3-" gives incident id "a1b2c3-I1" for
        /// id "1".
        /// </summary>
        private readonly string _prefix = Guid.NewGuid().ToString("N").Substring(0, 6) + "-";

        public SummaryReportDatabaseTests(DatabaseServer server) : base(server)
        {
        }

        /// <summary>A new case of this test (its incident and patient ids are the test's own), filled and saved; its summary.</summary>
        private ICaseSummaryEntity Save(IDatabaseRepositorySession session, string id, Action<ICaseEntity> fill)
        {
            // The case is filled before saving, then reloaded as a summary by its persistent id;
            // the report methods take summaries.
            ICaseEntity @case = session.CreateNewCase();
            @case.Incident.UserEnteredIncidentId = _prefix + "I" + id;
            @case.Patient.UserEnteredPatientId = _prefix + "P" + id;
            fill(@case);
            session.CaseDataAccessor.SaveCase(@case, false);
            return session.LoadCaseSummary(@case.Id.Persistent);
        }

        /// <summary>A call received at 10:00 and the first responder (ALS) dispatched and at the scene some minutes later.</summary>
        private static void Respond(ICaseEntity @case, int minutesToScene)
        {
            // Dispatch is at call + 1 minute and arrival at call + minutesToScene. With 6,
            // call-to-scene is 6 minutes and dispatch-to-scene is 5.
            var call = new DateTime(2021, 5, 6, 10, 0, 0);
            @case.Incident.IncidentEvents.CreateNew(EventType.CallReceived).DateTime = call;
            @case.Incident.Responders.CreateNew(ResponderNumber.Responder1).ResponderType = "ALS";
            IIncidentEventEntity dispatch = @case.Incident.IncidentEvents.CreateNew(EventType.EVENT_TYPE_INCIDENT_DISPATCH);
            dispatch.DateTime = call.AddMinutes(1);
            dispatch.ResponderNumber = ResponderNumber.Responder1;
            IIncidentEventEntity atScene = @case.Incident.IncidentEvents.CreateNew(EventType.EVENT_TYPE_INCIDENT_AT_SCENE);
            atScene.DateTime = call.AddMinutes(minutesToScene);
            atScene.ResponderNumber = ResponderNumber.Responder1;
        }

        [Fact]
        public void SummaryReportsAreMadeOfTheSavedCases()
        {
            IDatabaseRepositorySession session = _server.OpenSession();
            // Born 1955 with the call in 2021, the patient is 66 and falls in the 60–70 range.
            ICaseSummaryEntity admitted = Save(session, "1", @case =>
            {
                @case.Patient.Name.LastName = "Lee";
                @case.Patient.Name.FirstName = "Ann";
                @case.Patient.Gender = PatientGender.Female;
                @case.Patient.BirthDate = new DateTime(1955, 1, 2);
                @case.Patient.Race = "Asian";
                Respond(@case, 6);
                ICardiacEntity cardiac = @case.Cardiac;
                cardiac.ResuscitationAttempted = CardiacResuscitationAttempted.Yes;
                cardiac.EtiologyFlag = CardiacEtiologyFlag.Cardiac;
                cardiac.ArrestWitnessedBy = "Bystander";
                cardiac.InitialRhythm = "Ventricular Fibrillation";
                cardiac.BystanderCPR = CardiacBystanderCPR.Yes;
                cardiac.ROSC = CardiacROSC.Yes;
                cardiac.PossibleMI = CardiacPossibleMI.Yes;
                cardiac.STElevation = CardiacSTElevation.Yes;
                cardiac.ConfirmedMI = CardiacConfirmedMI.Yes;
                cardiac.TypeOfIntervention = "No Intervention";
                @case.Outcome.SurvivedToED = OutcomeSurvivedToED.Yes;
                @case.Outcome.SurvivedToAdmission = OutcomeSurvivedToAdmission.Yes;
                @case.Outcome.SurvivedToDischarge = OutcomeSurvivedToDischarge.Yes;
            });
            ICaseSummaryEntity unknownEtiology = Save(session, "2", @case =>
            {
                @case.Patient.Name.LastName = "Berg";
                @case.Patient.Gender = PatientGender.Male;
                // A custom age of 45 years puts this patient in 40–50 with an average of 45.
                @case.Patient.CustomAge = new PatientAge { AgeValue = 45, Units = AgeUnits.Years };
                @case.Patient.Race = "Caucasian";
                @case.Cardiac.ResuscitationAttempted = CardiacResuscitationAttempted.Yes;
            });
            var cases = new[] { admitted, unknownEtiology };
            var filter = new CaseFilter("Saved cases");
            IReportsDataRepositorySession reports = session.CreateReportsDataRepositorySession();

            IPatientsSummaryReportData patients = reports.GetPatientSummaryReportData(cases, filter, 2);
            Assert.Equal(1, patients.PatientsByAgeDistribution.Single(a => a.AgeRange == AgeRange.From60To70).PatientCount);
            Assert.Equal(45, patients.PatientsByAgeDistribution.Single(a => a.AgeRange == AgeRange.From40To50).AverageAge);
            Assert.Equal(1, patients.PatientsByGenderDistribution.Single(g => g.Gender == PatientGender.Female).PatientCount);
            Assert.Equal(new[] { "Asian", "Caucasian" }, patients.PatientsByRaceDistribution.Select(r => r.Race).OrderBy(r => r));
            Assert.Single(new PatientSummaryReport(patients).Paginate());

            ICardiacArrestFlowReportData arrests = reports.GetCardiacArrestFlowReportData(cases, filter, 2, InitialRhythmType.VF, CardiacBystanderCPR.Yes);
            Assert.Equal(2u, arrests.CardiacArrestFlowEntity.EpisodesNumberTotal);
            // The second case is reported incomplete, because it has no etiology and none of the
            // flow values beyond resuscitation.
            Assert.Equal(_prefix + "I2", arrests.IncompleteCases.Single().IncidentId);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), arrests.CardiacArrestFlowEntity.Admitted);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), arrests.AdmittedOutcomeDetails.DischargedAlive);

            ICardiacSurvivalVsResponseTimeReportData survival = reports.GetCardiacSurvivalVsResponseTimeReportData(cases, filter, 2,
                SurvivedTo.Admitted, ResponseTimePoint.CallReceipt, ResponseTimePoint.VehicleStop);
            // The first case took 6 minutes from call to arrival and survived to admission. The
            // second has no response events and is listed as incomplete.
            var sixMinutes = survival.CardiacSurvivalVsResponseTimeEntity.Single(e => e.IntervalNumber == 6);
            Assert.Equal(new[] { 1, 1 }, new[] { sixMinutes.CaseCount, sixMinutes.SurvivedCount });
            Assert.Equal(_prefix + "I2", survival.IncompleteCases.Single().IncidentId);

            ICaseListReportData list = reports.GetCaseListReportData(cases, filter, 2);
            // Names are formatted "Last, First"; Berg has no first name, so no comma appears.
            Assert.Equal(new[] { "Lee, Ann", "Berg" }, list.CaseListReportEntities.Select(e => e.PatientName));
            Assert.Single(new CaseListReport(list).Paginate());

            // The intervention filter is a selection item looked up by its text in the
            // configuration list.
            ISelectionItemEntity noIntervention = session.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.TypeOfIntervention).ByText("No Intervention");
            ICardiacMyocardialInfarctionReportData infarctions = reports.GetCardiacMyocardialInfarctionReportData(cases, filter, 2, noIntervention, CardiacSTElevation.Yes);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), infarctions.DataFlowDetails.Intervention);
            Assert.Empty(infarctions.IncompleteDetails);

            // Both cases count as responses. Only the first has times, so each interval has a
            // single entry: its maximum is 6 minutes from call and 5 from dispatch.
            IResponseSummaryReportData responses = reports.CreateResponseSummaryReportData(cases, filter, 2, TimeSpan.FromMinutes(8), TimeSpan.FromMinutes(4));
            Assert.Equal(2, responses.GetResponseCount());
            Assert.Equal(TimeSpan.FromMinutes(6), responses.CallReceiptToArriveSceneEntities.Single().MaxResponseInterval);
            Assert.Equal(TimeSpan.FromMinutes(5), responses.VehicleDispatchToArriveSceneEntities.Single().MaxResponseInterval);
        }

        [Fact]
        public void PatientStatisticsGroupAgesByDecadeAndCountAGenderNotGivenAsUnknown()
        {
            IDatabaseRepositorySession session = _server.OpenSession();
            var cases = new[]
            {
                // 29 at the call: the birthday of the 30th year is a day later.
                Save(session, "1", @case =>
                {
                    @case.Patient.BirthDate = new DateTime(1991, 3, 10);
                    // The call comes at 23:00 on the day before the 30th birthday, so the age is
                    // 29.
                    @case.Incident.IncidentEvents.CreateNew(EventType.CallReceived).DateTime = new DateTime(2021, 3, 9, 23, 0, 0);
                    @case.Patient.Gender = PatientGender.Female;
                }),
                Save(session, "2", @case => @case.Patient.CustomAge = new PatientAge { AgeValue = 30, Units = AgeUnits.Months }),
                Save(session, "3", @case =>
                {
                    // An age of exactly 90 falls in Over90.
                    @case.Patient.CustomAge = new PatientAge { AgeValue = 90, Units = AgeUnits.Years };
                    @case.Patient.Gender = PatientGender.Unknown;
                }),
                Save(session, "4", @case => { }),
            };

            IPatientsSummaryReportData patients = session.CreateReportsDataRepositorySession().GetPatientSummaryReportData(cases, new CaseFilter("Ages"), 4);

            Assert.Equal(new[] { AgeRange.From0To10, AgeRange.From20To30, AgeRange.Over90, AgeRange.Unspecified },
                         patients.PatientsByAgeDistribution.Where(a => a.PatientCount > 0).Select(a => a.AgeRange).ToArray());
            Assert.Equal(new[] { 2, 29, 90, 0 }, patients.PatientsByAgeDistribution.Where(a => a.PatientCount > 0).Select(a => a.AverageAge));
            // Cases 2, 3 and 4 count as Unknown: one set explicitly, two with no gender given. No
            // Unspecified entry appears.
            Assert.Equal(3, patients.PatientsByGenderDistribution.Single(g => g.Gender == PatientGender.Unknown).PatientCount);
            Assert.DoesNotContain(patients.PatientsByGenderDistribution, g => g.Gender == PatientGender.Unspecified);
        }

        [Fact]
        public void CardiacArrestFlowListsACaseAsIncompleteOnlyWhereTheFlowReachesAMissingValue()
        {
            IDatabaseRepositorySession session = _server.OpenSession();
            // Attempted resuscitation with cardiac etiology is what lets a case into the flow
            // beyond its first step.
            Action<ICaseEntity> attemptedCardiac = @case =>
            {
                @case.Cardiac.ResuscitationAttempted = CardiacResuscitationAttempted.Yes;
                @case.Cardiac.EtiologyFlag = CardiacEtiologyFlag.Cardiac;
            };
            var cases = new[]
            {
                Save(session, "1", @case => @case.Cardiac.ResuscitationAttempted = CardiacResuscitationAttempted.No),
                Save(session, "2", @case => { attemptedCardiac(@case); @case.Cardiac.ArrestWitnessedBy = "EMS Personnel"; }),
                Save(session, "3", @case => { attemptedCardiac(@case); @case.Cardiac.ArrestWitnessedBy = "Bystander"; @case.Cardiac.InitialRhythm = "Asystole"; }),
                Save(session, "4", @case => { attemptedCardiac(@case); @case.Cardiac.ArrestWitnessedBy = "Bystander"; @case.Cardiac.InitialRhythm = "Ventricular Tachycardia"; }),
                Save(session, "5", attemptedCardiac),
            };

            ICardiacArrestFlowReportData arrests = session.CreateReportsDataRepositorySession()
                .GetCardiacArrestFlowReportData(cases, new CaseFilter("Arrests"), 5, InitialRhythmType.VFVT, CardiacBystanderCPR.No);

            // Case 4 (bystander-witnessed VT, no bystander CPR value) and case 5 (no witness
            // value) are the only incomplete ones. Cases 2 and 3 stop at branches that need no
            // further values.
            Assert.Equal(new[] { _prefix + "I4", _prefix + "I5" }, arrests.IncompleteCases.Select(c => c.IncidentId));
            Assert.True(arrests.IncompleteCases.First().InitialRhythmIsAvailable);
            Assert.False(arrests.IncompleteCases.First().BystanderCPRIsAvailable);
            Assert.False(arrests.IncompleteCases.Last().ArrestWitnessedIsAvailable);
            Assert.Equal(OutputFormatHelper.GetSingleString(3), arrests.CardiacArrestFlowEntity.EpisodesNumberConfirmed);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 2u), arrests.CardiacArrestFlowEntity.WitnessedEMS);
        }

        [Fact]
        public void SurvivalIsMeasuredFromPowerOnToTheFirstShockInTheRecordsAdjustedTime()
        {
            IDatabaseRepositorySession session = _server.OpenSession();
            ICaseSummaryEntity shocked = Save(session, "1", @case =>
            {
                IDevicePatientRecordEntity record = @case.DevicePatientRecords.CreateNew();
                record.DPRId = _prefix + "DPR";
                record.RecordId = PermanentId.GenerateStrongRandomId();
                record.DeviceModel = DeviceModel.LP15;
                // Device time for power-on is 10:00. The one-hour user adjustment below (1/24 of a
                // day) moves it to 11:00.
                record.PowerOnDeviceTime = new DateTime(2021, 7, 1, 10, 0, 0);
                // The device clock is an hour behind: power-on at 11:00, shocks at 11:03 and 11:07.
                record.TimeAdjustmentType = TimeAdjustmentType.User;
                record.UserTimeAdjustmentInDays = 1.0 / 24;
                // The later shock is created first, so the first shock must be chosen by time and
                // not by creation order.
                foreach (int minute in new[] { 7, 3 })
                {
                    // 0x3000: the device's shock delivery.
                    ICaseEventEntity shock = @case.Events.CreateNew((EventType)0x3000);
                    shock.DevicePatientRecordId = record.Id;
                    shock.DeviceTime = new DateTime(2021, 7, 1, 10, minute, 0);
                }
                // The case did not survive to discharge, so its interval shows zero survivors.
                @case.Outcome.SurvivedToDischarge = OutcomeSurvivedToDischarge.No;
            });

            ICardiacSurvivalVsResponseTimeReportData survival = session.CreateReportsDataRepositorySession().GetCardiacSurvivalVsResponseTimeReportData(
                new[] { shocked }, new CaseFilter("Shocks"), 1, SurvivedTo.DischargedFromHospital, ResponseTimePoint.DevicePowerOn, ResponseTimePoint.FirstShock);

            Assert.Empty(survival.IncompleteCases);
            var threeMinutes = survival.CardiacSurvivalVsResponseTimeEntity.Single(e => e.CaseCount > 0);
            // The first shock comes 3 minutes after power-on, the same in device time and adjusted
            // time.
            Assert.Equal(3, threeMinutes.IntervalNumber);
            Assert.Equal(0, threeMinutes.SurvivedCount);
        }

        [Fact]
        public void ACaseNeedingAssistanceIsLeftOutOfTheSummariesButListed()
        {
            IDatabaseRepositorySession session = _server.OpenSession();
            ICaseSummaryEntity first = Save(session, "1", @case => @case.Patient.Gender = PatientGender.Male);
            // The same incident and patient: a cognate case, which needs assistance.
            ICaseSummaryEntity again = Save(session, "1", @case => @case.Patient.Gender = PatientGender.Male);
            Assert.True(again.NeedsAssistance);
            IReportsDataRepositorySession reports = session.CreateReportsDataRepositorySession();

            IPatientsSummaryReportData patients = reports.GetPatientSummaryReportData(new[] { first, again }, new CaseFilter("Both"), 2);
            ICaseListReportData list = reports.GetCaseListReportData(new[] { again, first }, new CaseFilter("Both"), 2);

            // Only one male is counted: the case needing assistance is left out of the statistics.
            Assert.Equal(1, patients.PatientsByGenderDistribution.Single(g => g.Gender == PatientGender.Male).PatientCount);
            // Both cases stay in the list in the order passed. Their New status is localized
            // differently for the case needing assistance.
            Assert.Equal(new[] { CaseStatus.New.ToLocalizedString(true), CaseStatus.New.ToLocalizedString(false) },
                         list.CaseListReportEntities.Select(e => e.Status));
        }
    }
}
