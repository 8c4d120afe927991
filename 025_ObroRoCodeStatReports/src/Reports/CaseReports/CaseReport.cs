/*
 * Builds the case report. The base class gets the main layout, a case header and a footer, and
 * this class registers eleven named subreport layouts on the LocalReport and fills each one's data
 * when the report engine asks for it. PrepareReportDetails must run before rendering, because it
 * both loads the layouts and subscribes ReportSubreportProcessing. That handler then matches each
 * subreport name to a Prepare method. Every Prepare method reads from the one
 * ICaseSummaryReportData given to the constructor and adds a data set and, for most subreports, a
 * localized Strings object. The case's StorageType picks the EMS or hospital layouts and strings
 * for the responders and outcome sections.
 */
using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.CaseReports
{
    /// <summary>
    /// Class for creating Case Report.
    /// </summary>
    internal class CaseReport : SummaryBase
    {
        #region Constants

        /// <summary>
        /// Names of embedded resources that hold the RDLC layouts, opened through
        /// ReportsConfigurationHelper.GetResourceStream. One custom fields layout
        /// (CaseReportCustomFieldsPath) serves all four custom fields subreports.
        /// </summary>
        private const string CaseSummaryReport = "ObroRo.CodeStat.Reports.Templates.CaseSummaryReport.rdlc";
        private const string CaseReportSummaryPath = "ObroRo.CodeStat.Reports.Templates.CaseReportSummary.rdlc";
        private const string CaseReportPatientSummaryPath = "ObroRo.CodeStat.Reports.Templates.CaseReportPatientSummary.rdlc";
        private const string CaseReportCustomFieldsPath = "ObroRo.CodeStat.Reports.Templates.CaseReportCustomFieldsSub.rdlc";
        private const string CaseReportResponseSummaryPath = "ObroRo.CodeStat.Reports.Templates.CaseReportResponseSummary.rdlc";
        private const string RespondersEMSSubPath = "ObroRo.CodeStat.Reports.Templates.RespondersEMSSub.rdlc";
        private const string RespondersHospitalSubPath = "ObroRo.CodeStat.Reports.Templates.RespondersHospitalSub.rdlc";
        private const string TransportResponseSubPath = "ObroRo.CodeStat.Reports.Templates.TransportResponseSub.rdlc";
        private const string CaseReportCardiacSummaryPath = "ObroRo.CodeStat.Reports.Templates.CaseReportCardiacSummary.rdlc";
        private const string CaseReportOutcomeEMSSummaryPath = "ObroRo.CodeStat.Reports.Templates.CaseReportOutcomeEMSSummary.rdlc";
        private const string CaseReportOutcomeHospitalSummaryPath = "ObroRo.CodeStat.Reports.Templates.CaseReportOutcomeHospitalSummary.rdlc";

        /// <summary>
        /// Names under which the layouts are registered. The main layout refers to its subreports
        /// by these names, and ReportSubreportProcessing compares e.ReportPath against the same
        /// strings, so renaming one in only one place leaves that subreport without data.
        /// </summary>
        private const string CaseReportSummary = "CaseReportSummary";
        private const string CaseReportPatientSummary = "CaseReportPatientSummary";
        private const string CaseReportResponseSummary = "CaseReportResponseSummary";
        private const string RespondersEntities = "RespondersEntities";
        private const string TransportReposeEntities = "TransportReposeEntities";
        private const string CaseReportCardiacSummary = "CaseReportCardiacSummary";
        private const string CaseReportOutcomeSummary = "CaseReportOutcomeSummary";
        private const string PatientSummaryCustomFields = "PatientSummaryCustomFields";
        private const string ResponseSummaryCustomFields = "ResponseSummaryCustomFields";
        private const string CardiacSummaryCustomFields = "CardiacSummaryCustomFields";
        private const string OutcomeSummaryCustomFields = "OutcomeSummaryCustomFields";

        #endregion

        #region Members

        /// <summary>
        /// The single data object every subreport reads from; its StorageType also chooses EMS or
        /// hospital layouts and strings.
        /// </summary>
        private readonly ICaseSummaryReportData _reportData;

        #endregion

        #region Constructors

        /// <summary>
        /// Intializes a new instance of the <see cref="CaseReport"/> class.
        /// </summary>
        /// <param name="reportData">Report data to build the report.</param>
        public CaseReport(ICaseSummaryReportData reportData) : base(CaseSummaryReport,
            new CaseReportHeader(LocalizableStrings.CaseReport, reportData), new ReportFooter(reportData), false)
        {
            _reportData = reportData;
        }

        #endregion

        #region ReportDetailsImplementation

        /// <summary>
        /// Prepares localizations and data sources for the main report.
        /// </summary>
        /// <param name="report">Report to prepare data for.</param>
        protected override void PrepareReportDetails(LocalReport report)
        {
            // Subscribed before any layout is loaded and before rendering, because the engine
            // raises this event for each subreport it renders and takes that subreport's data
            // sources from the event arguments at that moment.
            report.SubreportProcessing += ReportSubreportProcessing;

            report.LoadSubreportDefinition(CaseReportSummary,
                ReportsConfigurationHelper.GetResourceStream(CaseReportSummaryPath));
            report.LoadSubreportDefinition(CaseReportPatientSummary,
                ReportsConfigurationHelper.GetResourceStream(CaseReportPatientSummaryPath));
            // The same custom fields layout is registered again under each section's own name, so
            // the handler can tell which section's custom fields to supply.
            report.LoadSubreportDefinition(PatientSummaryCustomFields,
                ReportsConfigurationHelper.GetResourceStream(CaseReportCustomFieldsPath));
            report.LoadSubreportDefinition(CaseReportResponseSummary,
                ReportsConfigurationHelper.GetResourceStream(CaseReportResponseSummaryPath));

            // EMS cases use the EMS responders layout; every other storage type uses the
            // hospital one. The matching strings are chosen in PrepareRespondersEntities.
            if (_reportData.StorageType == CaseStorageType.EMS)
            {
                report.LoadSubreportDefinition(RespondersEntities,
                    ReportsConfigurationHelper.GetResourceStream(RespondersEMSSubPath));
            }
            else
            {
                report.LoadSubreportDefinition(RespondersEntities,
                    ReportsConfigurationHelper.GetResourceStream(RespondersHospitalSubPath));
            }

            // Transport layout and strings are the same for every storage type, unlike the
            // responders and outcome sections.
            report.LoadSubreportDefinition(TransportReposeEntities,
                ReportsConfigurationHelper.GetResourceStream(TransportResponseSubPath));
            report.LoadSubreportDefinition(ResponseSummaryCustomFields,
                ReportsConfigurationHelper.GetResourceStream(CaseReportCustomFieldsPath));
            report.LoadSubreportDefinition(CaseReportCardiacSummary,
                ReportsConfigurationHelper.GetResourceStream(CaseReportCardiacSummaryPath));
            report.LoadSubreportDefinition(CardiacSummaryCustomFields,
                ReportsConfigurationHelper.GetResourceStream(CaseReportCustomFieldsPath));
            // Same split as the responders layout: EMS cases use the EMS outcome template,
            // all others the hospital template.
            report.LoadSubreportDefinition(CaseReportOutcomeSummary,
                _reportData.StorageType == CaseStorageType.EMS ?
                    ReportsConfigurationHelper.GetResourceStream(CaseReportOutcomeEMSSummaryPath) :
                    ReportsConfigurationHelper.GetResourceStream(CaseReportOutcomeHospitalSummaryPath));
            report.LoadSubreportDefinition(OutcomeSummaryCustomFields,
                ReportsConfigurationHelper.GetResourceStream(CaseReportCustomFieldsPath));
        }

        /// <summary>
        /// Runs once for each subreport the engine processes; e.ReportPath carries the registered
        /// subreport name. A name that no case matches leaves e.DataSources empty.
        /// </summary>
        private void ReportSubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            switch (e.ReportPath)
            {
                case CaseReportSummary:
                    PrepareCaseReportSummary(_reportData, e.DataSources);
                    break;

                case CaseReportPatientSummary:
                    PrepareCaseReportPatientSummary(_reportData, e.DataSources);
                    break;

                case PatientSummaryCustomFields:
                    PreparePatientSummaryCustomFields(_reportData, e.DataSources);
                    break;

                case CaseReportResponseSummary:
                    PrepareCaseReportResponseSummary(_reportData, e.DataSources);
                    break;

                case RespondersEntities:
                    PrepareRespondersEntities(_reportData, e.DataSources);
                    break;

                case TransportReposeEntities:
                    PrepareTransportReposeEntities(_reportData, e.DataSources);
                    break;

                case ResponseSummaryCustomFields:
                    PrepareResponseSummaryCustomFields(_reportData, e.DataSources);
                    break;

                case CaseReportCardiacSummary:
                    PrepareCaseReportCardiacSummary(_reportData, e.DataSources);
                    break;

                case CardiacSummaryCustomFields:
                    PrepareCardiacSummaryCustomFields(_reportData, e.DataSources);
                    break;

                case CaseReportOutcomeSummary:
                    PrepareCaseReportOutcomeSummary(_reportData, e.DataSources);
                    break;

                case OutcomeSummaryCustomFields:
                    PrepareOutcomeSummaryCustomFields(_reportData, e.DataSources);
                    break;
            }
        }

        #endregion

        #region SubreportDataSourceInitialization

        private static void PrepareOutcomeSummaryCustomFields(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // The custom fields collection is passed directly rather than wrapped in an array, and
            // all four custom fields subreports use the data set name CustomFields because they
            // share one layout.
            dataSources.Add(new ReportDataSource("CustomFields", reportData.OutcomeCustomFieldsDetails));
        }

        private static void PrepareCaseReportOutcomeSummary(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // The single details object is wrapped in a one-element array so the layout's data set
            // sees exactly one row.
            dataSources.Add(new ReportDataSource("OutcomeSummaryDataSet", new []{ reportData.OutcomeSummaryDetails }));
            // For example, an EMS case gets CaseReportOutcomeSummaryEMSSubStrings, which is the
            // EMS base strings plus EffortsCeasedLabel, while a hospital case gets
            // CaseReportOutcomeSubStringsBase built for its own storage type. This matches the
            // outcome layout chosen in PrepareReportDetails.
            var caseStorageType = reportData.StorageType;
            // For EMS cases the EMS strings add the efforts ceased label. Other storage types
            // get the base strings built for that type.
            if (caseStorageType == CaseStorageType.EMS)
            {
                dataSources.Add(new ReportDataSource("Strings", new[] { new CaseReportOutcomeSummaryEMSSubStrings() }));
            }
            else
            {
                dataSources.Add(new ReportDataSource("Strings", new[] { new CaseReportOutcomeSubStringsBase(caseStorageType) }));
            }
        }

        private static void PrepareCardiacSummaryCustomFields(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // Cardiac custom fields, passed directly under the shared CustomFields name.
            dataSources.Add(new ReportDataSource("CustomFields", reportData.CardiacCustomFieldsDetails));
        }

        private static void PrepareCaseReportCardiacSummary(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // One-row cardiac data set; the cardiac strings do not depend on storage type.
            dataSources.Add(new ReportDataSource("CardiacSummaryDataSet", new[] { reportData.CardiacSummaryDetails }));
            dataSources.Add(new ReportDataSource("Strings", new[] { new CaseReportCardiacSubStrings() }));
        }

        private static void PrepareResponseSummaryCustomFields(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource("CustomFields", reportData.ResponseCustomFieldsDetails));
        }

        private static void PrepareTransportReposeEntities(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // The transport details object is wrapped as a single row, unlike RespondersDetails,
            // which is passed directly as a collection.
            dataSources.Add(new ReportDataSource("TransportEntitiesDataSet", new[] { reportData.TransportResponseEntityDetails }));
            dataSources.Add(new ReportDataSource("Strings", new[] { new TransportResponseSubStrings() }));
        }

        private static void PrepareRespondersEntities(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource("ResponderSummaryDataSet", reportData.RespondersDetails));
            // This storage type test must agree with the one in PrepareReportDetails so the EMS
            // layout receives the EMS strings and the hospital layout the hospital strings.
            if (reportData.StorageType == CaseStorageType.EMS)
            {
                dataSources.Add(new ReportDataSource("Strings", new[] { new RespondersEmsSubStrings() }));
            }
            else
            {
                dataSources.Add(new ReportDataSource("Strings", new[] { new RespondersHospitalSubStrings() }));
            }
        }

        private static void PrepareCaseReportResponseSummary(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // Same pattern as the other sections: a one-row data set plus that section's Strings
            // object.
            dataSources.Add(new ReportDataSource("ResponseSummaryDataSet", new[] { reportData.ResponseSummaryDetails }));
            dataSources.Add(new ReportDataSource("Strings", new[] { new CaseReportResponseSummarySubStrings() }));
        }

        private static void PreparePatientSummaryCustomFields(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // Patient custom fields, passed directly under the shared CustomFields name.
            dataSources.Add(new ReportDataSource("CustomFields", reportData.PatientCustomFieldsDetails));
        }

        private static void PrepareCaseReportPatientSummary(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // One-row patient data set with the patient summary strings.
            dataSources.Add(new ReportDataSource("PatientSummaryDataSet", new[] { reportData.PatientSummaryDetails }));
            dataSources.Add(new ReportDataSource("Strings", new[] { new CaseReportPatientSummarySubStrings() }));
        }

        private static void PrepareCaseReportSummary(ICaseSummaryReportData reportData, ReportDataSourceCollection dataSources)
        {
            // Data set names such as SummaryDataSet and Strings must match the names defined in
            // the subreport layout, or that subreport cannot be filled.
            dataSources.Add(new ReportDataSource("SummaryDataSet", new[] { reportData.CaseSummaryDetails }));
            dataSources.Add(new ReportDataSource("Strings", new [] { new CaseReportSummarySubStrings() }));
        }

        #endregion
    }
}
