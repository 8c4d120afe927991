/*
 * Checks three kinds of report data against hand-built inputs: the cardiac arrest and MI flow
 * counts read row by row through DataTableReader objects, the CPR summary built from a list of
 * per-report statistics, and device report data read from a report entity that carries a device
 * episode. The constructor and Dispose each re-register the default services, so a configuration
 * replaced by RegisterMetricConfiguration is gone before the next test in the shared collection
 * runs. ReadOneRow builds a one-row integer table and returns a reader already advanced onto that
 * row, which is where the report data's Add methods are handed it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.Helpers;
using ObroRo.ReportsDataModel.ReportData;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Report data (034): summary data filled from database rows, the CPR summary from per-report
    /// statistics, and device report data from a report entity.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class ReportDataTests : IDisposable
    {
        /// <summary>
        /// Registering the defaults on entry means a test never starts from services that another
        /// test in the collection left replaced.
        /// </summary>
        public ReportDataTests()
        {
            new DefaultServices().RegisterAll();
        }

        /// <summary>
        /// Re-registering on exit discards the forwarding configuration service that
        /// RegisterMetricConfiguration puts in place.
        /// </summary>
        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        /// <summary>
        /// Five complete rows and one incomplete case walk through the cardiac arrest funnel, where
        /// each step's percent is a count over the count of the step before.
        /// </summary>
        [Fact]
        public void CardiacArrestFlow_IsCountedFromTheDataRows()
        {
            // One integer column per field the flow counts use; the null cells added below become
            // DBNull values in the table.
            var rows = new DataTable();
            foreach (var column in new[] { "ResuscitationAttempted", "EtiologyFlag", "ArrestWitnessedByID", "InitialRhythmID", "BystanderCPR", "ROSC", "SurvivedToED", "SurvivedToAdmission", "SurvivedToDischarge", "SurvivedToOneYear" })
            {
                rows.Columns.Add(column, typeof(int));
            }
            // The yes/no and etiology codes are plain integers in these rows, while the witness
            // and rhythm codes come from the selection-item ids.
            const int yes = 1, no = 2, cardiac = 1, nonCardiac = 2;
            int bystander = (int)NonRemovableSelectionItemId.ArrestWitnessedByBystander;
            int ems = (int)NonRemovableSelectionItemId.ArrestWitnessedByEMSPersonnel;
            int vf = (int)NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation;
            int vt = (int)NonRemovableSelectionItemId.InitialRhythmVentricularTachycardia;
            // Admitted alive, discharged alive, alive after one year.
            rows.Rows.Add(yes, cardiac, bystander, vf, yes, yes, yes, yes, yes, yes);
            // No resuscitation attempt: the row counts among the 5 confirmed episodes but not
            // among the 4 attempted.
            rows.Rows.Add(no, null, null, null, null, null, null, null, null, null);
            // Witnessed by EMS personnel, so it is the 1 of 3 cardiac cases under WitnessedEMS and
            // is not one of the two bystander-witnessed rows the initial rhythm ratio is taken
            // over.
            rows.Rows.Add(yes, cardiac, ems, null, null, null, null, null, null, null);
            // VT differs from the InitialRhythmType.VF passed to the constructor, so of the two
            // bystander-witnessed cardiac rows only the first matches, giving InitialRhythm 1 of
            // 2.
            rows.Rows.Add(yes, cardiac, bystander, vt, null, null, null, null, null, null);
            // A non-cardiac attempt counts as attempted (4 of 5) but not as cardiac (3 of 4).
            rows.Rows.Add(yes, nonCardiac, null, null, null, null, null, null, null, null);

            // The numbers after the names are passed as given; the VF rhythm, Yes bystander CPR
            // and case-file storage type are the choices the funnel and the not-transported counts
            // below depend on.
            var reportData = new CardiacArrestFlowReportData(null, "Organization", "Database", 10, 6, 0, 1000,
                                                             InitialRhythmType.VF, CardiacBystanderCPR.Yes, CaseStorageType.CaseStorageFile);
            // CreateDataReader starts before the first row, so each Read moves onto the next row
            // before that row is added.
            using (var reader = rows.CreateDataReader())
            {
                while (reader.Read())
                {
                    reportData.AddCompleteDataRecord(reader);
                }
            }
            // The incomplete case comes from its own table whose two user-entered id columns are
            // strings and the rest integers.
            var incomplete = new DataTable();
            foreach (var column in new[] { "UserEnteredIncidentID", "UserEnteredPatientID", "ResuscitationAttempted", "EtiologyFlag", "ArrestWitnessedByID", "InitialRhythmID", "BystanderCPR", "ROSC" })
            {
                incomplete.Columns.Add(column, column.StartsWith("UserEntered") ? typeof(string) : typeof(int));
            }
            // Resuscitation attempted has a value and the etiology is null, which the two
            // availability flags at the end reflect.
            incomplete.Rows.Add("I-6", "P-6", yes, null, null, null, null, null);
            using (var reader = incomplete.CreateDataReader())
            {
                // One Read puts the reader on the single row before the entity constructor reads
                // it.
                reader.Read();
                reportData.AddIncompleteDataRecord(new CardiacArrestIncompleteCaseEntity(reader));
            }

            // EpisodesNumberConfirmed is the 5 complete rows added; the incomplete case shows up
            // in IncompleteData instead.
            var flow = reportData.CardiacArrestFlowEntity;
            Assert.Equal(6u, flow.EpisodesNumberTotal);
            Assert.Equal(1u, flow.IncompleteData);
            Assert.Equal(OutputFormatHelper.GetSingleString(5), flow.EpisodesNumberConfirmed);
            // Funnel trace: 4 of the 5 rows attempted, 3 of those 4 cardiac, then 2 and 1 of the 3
            // cardiac cases witnessed by a bystander and by EMS.
            Assert.Equal(OutputFormatHelper.GetPercentString(4u, 5u), flow.ResuscitationsAttempted);
            Assert.Equal(OutputFormatHelper.GetPercentString(3u, 4u), flow.CardiacEtiology);
            Assert.Equal(OutputFormatHelper.GetPercentString(2u, 3u), flow.WitnessedBystander);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 3u), flow.WitnessedEMS);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 2u), flow.InitialRhythm);
            // From here the funnel holds only the first row, the bystander-witnessed VF case, so
            // bystander CPR, ROSC and admission are each 1 of 1.
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), flow.BystanderCPR);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), flow.ROSC);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), flow.Admitted);
            // The incomplete case's flags follow its row: ResuscitationAttempted has a value,
            // EtiologyFlag is null.
            Assert.True(reportData.IncompleteCases.Single().ResuscitationAttemptedIsAvailable);
            Assert.False(reportData.IncompleteCases.Single().CardiacEtiologyIsAvailable);
        }

        [Fact]
        public void CardiacArrestFlow_CountsANotTransportedCaseWhereItsStorageTypePutsIt()
        {
            // A case with ROSC whose outcome is "not admitted, not transported": outside an incident it is one whose
            // efforts ceased, in an incident it is the admitted not-transported disposition.
            var columns = new[] { "ResuscitationAttempted", "EtiologyFlag", "ArrestWitnessedByID", "InitialRhythmID", "BystanderCPR", "ROSC", "SurvivedToED", "SurvivedToAdmission", "SurvivedToDischarge", "SurvivedToOneYear" };
            // Only the yes and cardiac codes are needed: the row is one attempted cardiac VF case
            // witnessed by a bystander, with bystander CPR and ROSC.
            const int yes = 1, cardiac = 1;
            // Survived to ED is the not-transported outcome and survival to admission is No;
            // discharge and one-year survival stay null.
            var values = new object[] { yes, cardiac, (int)NonRemovableSelectionItemId.ArrestWitnessedByBystander, (int)NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation,
                          yes, yes, (int)OutcomeSurvivedToED.NotTransported, (int)OutcomeSurvivedToAdmission.No, null, null };

            // The same row is counted once per storage type, each time into new report data, so
            // the storage type is the only difference between flows[0] and flows[1].
            var flows = new[] { CaseStorageType.CaseStorageFile, CaseStorageType.CaseStorageType_Incident }.Select(storageType =>
            {
                var reportData = new CardiacArrestFlowReportData(null, "Organization", "Database", 1, 1, 0, 1000,
                                                                 InitialRhythmType.VF, CardiacBystanderCPR.Yes, storageType);
                // ReadOneRow returns the reader already on its row, so no Read is needed; the
                // using block disposes it after the single add.
                using (var reader = ReadOneRow(columns, values))
                {
                    reportData.AddCompleteDataRecord(reader);
                }
                return reportData.CardiacArrestFlowEntity;
            }).ToArray();

            // Case-file storage gives 1 of 1 efforts ceased and 0 of 1 admitted not transported;
            // the incident storage type swaps the two.
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), flows[0].EffortsCeasedNotTransported);
            Assert.Equal(OutputFormatHelper.GetPercentString(0u, 1u), flows[0].AdmittedNotTransported);
            Assert.Equal(OutputFormatHelper.GetPercentString(0u, 1u), flows[1].EffortsCeasedNotTransported);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), flows[1].AdmittedNotTransported);
        }

        [Fact]
        public void CardiacMIFlow_CountsANotTransportedCaseWhereItsStorageTypePutsIt()
        {
            // As in the cardiac arrest flow: a treated MI case not admitted and not transported is one whose efforts ceased
            // outside an incident, and the admitted not-transported disposition in one.
            var columns = new[] { "PossibleMI", "STElevation", "SurvivedToED", "SurvivedToAdmission", "ConfirmedMI" };
            // Possible MI and ST elevation are both Yes, matching the CardiacSTElevation.Yes the
            // report data is built with; ConfirmedMI stays null.
            var values = new object[] { (int)CardiacPossibleMI.Yes, (int)CardiacSTElevation.Yes, (int)OutcomeSurvivedToED.NotTransported, (int)OutcomeSurvivedToAdmission.No, null };
            // An ISelectionItemEntity made by Forwarding.Create with a null target and an empty
            // member map, passed as the intervention argument.
            var intervention = Forwarding.Create<ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.ISelectionItemEntity>(null, new Dictionary<string, object>());

            var flows = new[] { CaseStorageType.CaseStorageFile, CaseStorageType.CaseStorageType_Incident }.Select(storageType =>
            {
                // As in the arrest test, only the storage type changes between the two runs.
                var reportData = new CardiacMyocardialInfarctionReportData(null, "Organization", "Database", 1000, 1, 1, 0,
                                                                           storageType, intervention, CardiacSTElevation.Yes);
                using (var reader = ReadOneRow(columns, values))
                {
                    // The MI data takes its row through AddCompleteEntity rather than
                    // AddCompleteDataRecord.
                    reportData.AddCompleteEntity(reader);
                }
                return reportData.DataFlowDetails;
            }).ToArray();

            // Same split as the arrest flow: the case-file run counts the case under efforts
            // ceased, the incident run under admitted not transported.
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), flows[0].EffortsCeasedNotTransported);
            Assert.Equal(OutputFormatHelper.GetPercentString(0u, 1u), flows[0].AdmittedNotTransported);
            Assert.Equal(OutputFormatHelper.GetPercentString(0u, 1u), flows[1].EffortsCeasedNotTransported);
            Assert.Equal(OutputFormatHelper.GetPercentString(1u, 1u), flows[1].AdmittedNotTransported);
        }

        /// <summary>
        /// A reader standing on the one row of whole-number columns that a report's query would give.
        /// </summary>
        private static DataTableReader ReadOneRow(string[] columns, object[] values)
        {
            // Every column is typed int, so each value must be an int or null, and Rows.Add takes
            // the values in column order.
            var rows = new DataTable();
            foreach (var column in columns)
            {
                rows.Columns.Add(column, typeof(int));
            }
            rows.Rows.Add(values);
            DataTableReader reader = rows.CreateDataReader();
            // Advancing onto the row here lets callers hand the reader straight to an Add method;
            // the caller owns the reader and disposes it.
            reader.Read();
            return reader;
        }

        /// <summary>
        /// Under Mono the measurement settings can't be read (their default comes from kernel32's
        /// GetLocaleInfo): the configuration is the standard one with metric units put in.
        /// </summary>
        private static void RegisterMetricConfiguration()
        {
            // The current configuration service is wrapped layer by layer, each Forwarding.Create
            // overriding one getter: depth units, then measurement units, then feature-specific
            // settings, then the configuration itself.
            var configuration = ApplicationWideServices.Lookup<IConfigurationService>();
            var units = Forwarding.Create<IMeasurementUnits>(null, new Dictionary<string, object> { { "get_Depth", DEPTH_UNITS.DEPTH_UNITS_CM } });
            var settings = Forwarding.Create(configuration.Configuration.FeatureSpecificSettings, new Dictionary<string, object> { { "get_MeasurementUnits", units } });
            var product = Forwarding.Create(configuration.Configuration, new Dictionary<string, object> { { "get_FeatureSpecificSettings", settings } });
            // Registering the outer wrapper replaces the configuration service until Dispose
            // restores the defaults.
            ApplicationWideServices.Register(Forwarding.Create(configuration, new Dictionary<string, object> { { "get_Configuration", product } }));
        }

        [Fact]
        public void CprSummary_TakesTheMedianOfEachDevicesReports()
        {
            // Put in before the summary is built, so the summary sees metric units.
            RegisterMetricConfiguration();

            // Each Figures gives CPR seconds, valid seconds and median rate: 300 of 400 s is a 75%
            // CPR ratio, 200 gives 50, 100 gives 25 and 360 gives 90.
            var statistics = new[]
            {
                new ReportCPRStatisticsEntity("I-1", new DateTime(2020, 1, 1), DeviceModel.LP15, false, new Figures(300, 400, 100)),
                new ReportCPRStatisticsEntity("I-2", new DateTime(2020, 1, 2), DeviceModel.LP15, true, new Figures(200, 400, 120)),
                new ReportCPRStatisticsEntity("I-3", new DateTime(2020, 1, 3), DeviceModel.LP15, false, new Figures(100, 400, 110)),
                new ReportCPRStatisticsEntity("I-4", null, DeviceModel.LP20, false, new Figures(360, 400, 0)),
            };

            var summary = new CPRSummaryReportData(statistics, null, null, "Organization", "Database", 10, 4, 0);

            Assert.Equal(4, summary.ByReportsStatistics.Count());
            // The first report's ratio is 300 / 400 = 75%, taken per report before any grouping.
            Assert.Equal(75.0, summary.ByReportsStatistics.First().Statistics.CPRRatio);
            var byDevice = summary.ByDeviceStatistics.ToArray();
            // Reports are grouped by device model: the three LP15 reports come first, then the one
            // LP20 report.
            Assert.Equal(new[] { DeviceModel.LP15, DeviceModel.LP20 }, byDevice.Select(d => d.DeviceModel).ToArray());
            // LP15: CPR ratios 75, 50, 25 and compression rates 100, 120, 110.
            Assert.Equal(50.0, byDevice[0].CPRRatio);
            // The median of 100, 120 and 110 is the middle value once sorted, 110.
            Assert.Equal(110.0, byDevice[0].CompressionRate);
            // A rate of 0 is no figure, so the LP20 group has none.
            Assert.Equal(90.0, byDevice[1].CPRRatio);
            // With no rate figure, the median rate comes out as NaN rather than 0.
            Assert.True(double.IsNaN(byDevice[1].CompressionRate));
        }

        [Fact]
        public void DeviceReportData_IsReadFromTheReportEntityAndItsDeviceEpisode()
        {
            var caseEntity = TestData.NewCase(CaseStorageType.CaseStorageFile);
            caseEntity.Patient.Name.FirstName = "Anna";
            caseEntity.Patient.Name.LastName = "Berg";
            // The device record carries the model, serial number and id that DeviceReportData
            // hands back unchanged.
            var record = caseEntity.DevicePatientRecords.CreateNew();
            record.DeviceModel = DeviceModel.LP15;
            record.DeviceSerialNumber = "SN-42";
            record.DeviceId = "Unit 7";
            var report = record.Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY);
            // The episode supplies the software revision, configuration string, sweep speed and
            // gain, which are read through the report once SetDeviceEpisode attaches it.
            var episode = new DeviceEpisodeClass();
            episode.Device().SoftwareRevision = "3.2.1";
            episode.Device().Configuration().ConfigString = "config";
            // 2500 hundredths of mm/s is 25 mm/s, which is SWEEP_25mmPerSec below.
            episode.Report().ReportSweepSpeed = 2500;
            // On the scale the later test shows (1500 as x1.5), this gain is x2.0; it is not
            // asserted here.
            episode.Report().ReportGain = 2000;
            report.SetDeviceEpisode(episode, true);

            // Only the printed-report type and the report are passed, yet the organization name
            // comes back as "Organization".
            var data = new DeviceReportData(LNPrintedReportType.LN_CODESUMMARY_REPORTS, report);

            Assert.Equal("SN-42", data.DeviceSerialNumber);
            Assert.Equal("Unit 7", data.DeviceId);
            // DeviceType is the model's localized string, not the enum name.
            Assert.Equal(DeviceModel.LP15.ToLocalizedString(true), data.DeviceType);
            Assert.Equal("3.2.1", data.SoftwareVersion);
            Assert.Equal("config", data.DeviceConfiguration);
            // The sweep speed the report was recorded with (hundredths of mm/s) stands when none is given.
            Assert.Equal(SweepSpeed.SWEEP_25mmPerSec, data.ReportConfiguration.SweepSpeed);
            // Speed starts with the localized sweep speed; the gain text follows it, as the next
            // test checks.
            Assert.StartsWith(SweepSpeed.SWEEP_25mmPerSec.ToLocalizedString(), data.Speed);
            Assert.Equal("Organization", data.OrganizationName);
            Assert.Same(report, data.ReportEntity);
        }

        [Fact]
        public void ReportFigures_ShowQuartileGaugesOpenRangesAndAFractionalGain()
        {
            RegisterMetricConfiguration();
            var statistics = new[]
            {
                new ReportCPRStatisticsEntity("I-1", new DateTime(2020, 1, 1), DeviceModel.LP15, false, new Figures(300, 400, 100)),
                new ReportCPRStatisticsEntity("I-2", new DateTime(2020, 1, 2), DeviceModel.LP15, false, new Figures(200, 400, 120)),
                new ReportCPRStatisticsEntity("I-3", new DateTime(2020, 1, 3), DeviceModel.LP15, false, new Figures(100, 400, 110)),
            };

            // CPR ratios 25, 50, 75: the quartiles lie halfway between neighbours, 37.5 and 62.5.
            var summary = new CPRSummaryReportData(statistics, null, null, "Organization", "Database", 10, 3, 0);
            // The expected gauge text is built with GetRangeString itself, so the test checks the
            // quartile values, not the formatting.
            Assert.Equal(OutputFormatHelper.GetRangeString(37.5, 62.5), summary.ByDeviceStatistics.Single().CPRRatioGaugeString);
            // A missing upper bound is the dash on the right.
            Assert.Equal(string.Format("({0:0.0},-)", 37.5), OutputFormatHelper.GetRangeString(37.5, double.NaN));

            // A bare case-file record with no device details; only the speed text is checked.
            var record = TestData.NewCase(CaseStorageType.CaseStorageFile).DevicePatientRecords.CreateNew();
            var report = record.Reports.CreateNew(ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY);
            var episode = new DeviceEpisodeClass();
            episode.Report().ReportSweepSpeed = 2500;
            // Gain 1500 is expected to show as x1.5 in the speed text.
            episode.Report().ReportGain = 1500;
            report.SetDeviceEpisode(episode, true);
            // Formatting 1.5 with "x0.0" gives x1.5 in the current culture, which the speed text
            // must contain.
            Assert.Contains(1.5.ToString("x0.0"), new DeviceReportData(LNPrintedReportType.LN_CODESUMMARY_REPORTS, report).Speed);
        }

        /// <summary>
        /// The figures the CPR analysis gives for one report, made from three of them.
        /// </summary>
        private sealed class Figures : CprFigures
        {
            /// <summary>
            /// Valid seconds fill both TotalTimeValidExSec and TotalTimeValidSec, so the CPR ratio
            /// is cprSeconds over validSeconds whichever total the summary uses: 300 over 400 gives
            /// 75%.
            /// </summary>
            public Figures(double cprSeconds, double validSeconds, double medianCompressionRate)
            {
                TotalTimeCprDuringValidSec = cprSeconds;
                TotalTimeValidExSec = validSeconds;
                TotalTimeValidSec = validSeconds;
                // A rate of 0 counts as no rate in the summary, as the LP20 case shows.
                MedianCompressionRatePerMin = medianCompressionRate;
            }
        }
    }
}
