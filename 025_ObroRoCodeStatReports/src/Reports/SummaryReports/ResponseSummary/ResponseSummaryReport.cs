/*
 * Renders the response summary report from an embedded RDLC template that holds one subreport. The
 * constructor pulls every collection and string set the subreport needs out of
 * IResponseSummaryReportData up front. PrepareReportDetails then loads the subreport definition,
 * sets four description parameters and subscribes to SubreportProcessing. When the viewer
 * processes the subreport, the handler supplies two event-to-event blocks, call receipt to scene
 * and vehicle dispatch to scene, each with its incomplete cases. It also supplies two per-incident
 * blocks, and every block comes with its strings item.
 */
using System.Collections.Generic;
using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.ResponseSummary
{
    internal class ResponseSummaryReport : SummaryBase
    {
        /// <summary>
        /// These are the manifest resource names of the main and sub templates. ResponseSummarySub
        /// is both the name the subreport definition is registered under and the path the handler
        /// matches, so it must match the subreport reference in the main template.
        /// </summary>
        private const string ResponseSummary = "ObroRo.CodeStat.Reports.Templates.ResponseSummary.rdlc";
        private const string ResponseSummarySubPath = "ObroRo.CodeStat.Reports.Templates.ResponseSummarySub.rdlc";
        private const string ResponseSummarySub = "ResponseSummarySub";

        /// <summary>
        /// This snapshot of the report data is taken at construction. The handler hands these same
        /// references to every subreport instance, so nothing is filtered per instance.
        /// </summary>
        private readonly IEnumerable<IResponseEntity> _callReceiptToArriveSceneEntities;
        private readonly IEnumerable<IResponseEntity> _vehicleDispatchToArriveSceneEntities;
        private readonly IEnumerable<IResponseEntityPerIncident> _callReceiptToArriveSceneEntitiesPerIncident;
        private readonly IEnumerable<IResponseEntityPerIncident> _vehicleDispatchToArriveSceneEntitiesPerIncident;
        private readonly IEnumerable<IIncompleteEntity> _callReceiptToArriveSceneInCompleteCases;
        private readonly IEnumerable<IIncompleteEntity> _vehicleDispatchToArriveSceneInCompleteCases;
        private readonly IEventToEventResponseSummaryStrings _callReceiptToArriveSceneStingsItem;
        private readonly IEventToEventResponseSummaryStrings _vehicleDispatchToArriveSceneStringsItem;
        private readonly IEventToEventPerIncidentResponseStrings _callReceiptToArriveScenePerIncidentStingsItem;
        private readonly IEventToEventPerIncidentResponseStrings _vehicleDispatchToArriveScenePerIncidentStringsItem;

        /// <summary>
        /// The incomplete-case lists come from GetVehicleDispatchToArriveSceneInComplete and
        /// GetCallReceiptToArriveSceneInComplete, each called once here. The four strings items are
        /// built from reportData.Configuration at this point, so later configuration changes do not
        /// reach the descriptions or labels.
        /// </summary>
        public ResponseSummaryReport(IResponseSummaryReportData reportData)
            : base(
                ResponseSummary,
                new ResponseSummaryHeader(LocalizableStrings.ResponseSummary, reportData),
                new ReportFooter(reportData),false)
        {
            _callReceiptToArriveSceneEntities = reportData.CallReceiptToArriveSceneEntities;
            _vehicleDispatchToArriveSceneEntities = reportData.VehicleDispatchToArriveSceneEntities;
            _callReceiptToArriveSceneEntitiesPerIncident = reportData.CallReceiptToArriveScenePerIncidentEntities;
            _vehicleDispatchToArriveSceneEntitiesPerIncident = reportData.VehicleDispatchToArriveScenePerIncidentEntities;
            _vehicleDispatchToArriveSceneInCompleteCases = reportData.GetVehicleDispatchToArriveSceneInComplete();
            _callReceiptToArriveSceneInCompleteCases = reportData.GetCallReceiptToArriveSceneInComplete();
            _callReceiptToArriveSceneStingsItem =
                ResponseSummaryStrings.CreateCallReceiptToArriveSceneStringsItem(reportData.Configuration);
            _vehicleDispatchToArriveSceneStringsItem =
                ResponseSummaryStrings.CreateVehicleDispatchToArriveSceneStringsItem(reportData.Configuration);
            _callReceiptToArriveScenePerIncidentStingsItem =
                ResponseSummaryPerIncidentStrings.CreateCallReceiptToArriveScenePerIncidentStringsItem(reportData.Configuration);
            _vehicleDispatchToArriveScenePerIncidentStringsItem =
                ResponseSummaryPerIncidentStrings.CreateVehicleDispatchToArriveScenePerIncidentStringsItem(reportData.Configuration);
        }

        /// <summary>
        /// LocalReport raises this for each subreport it processes. Only the ResponseSummarySub
        /// path gets data; any other path falls through with no data sources added. Each data
        /// source name must match a dataset declared in the subreport template.
        /// </summary>
        private void ReportSubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            switch (e.ReportPath)
            {
                case ResponseSummarySub:
                    PrepareEventToEventData("CallToArriveScene", "CallToArriveIncomplete",
                                            _callReceiptToArriveSceneEntities,
                                            _callReceiptToArriveSceneInCompleteCases,
                                            _callReceiptToArriveSceneStingsItem, e.DataSources);
                    PrepareEventToEventData("DispatchToArriveScene", "DispatchToArriveIncomplete", _vehicleDispatchToArriveSceneEntities,
                                            _vehicleDispatchToArriveSceneInCompleteCases,
                                            _vehicleDispatchToArriveSceneStringsItem, e.DataSources);
                    // The per-incident blocks carry no incomplete-case list, only the entities and
                    // their strings item.
                    PrepareEventToEventPerIncidentData("CallToArriveScenePerIncident",
                                                        _callReceiptToArriveSceneEntitiesPerIncident,
                                                        _callReceiptToArriveScenePerIncidentStingsItem, e.DataSources);
                    PrepareEventToEventPerIncidentData("DispatchToArriveScenePerIncident",
                                                        _vehicleDispatchToArriveSceneEntitiesPerIncident,
                                                        _vehicleDispatchToArriveScenePerIncidentStringsItem,
                                                        e.DataSources);
                    break;
            }
        }

        /// <summary>
        /// The strings item is wrapped in a one-element array, so the template sees
        /// EventToEventPerIncidentStrings as a dataset with exactly one row.
        /// </summary>
        private static void PrepareEventToEventPerIncidentData(string dataSetName,
                                                                IEnumerable<IResponseEntityPerIncident>
                                                                    responseEntityPerIncidents, IEventToEventPerIncidentResponseStrings stringsItem, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource(dataSetName,
                                                 responseEntityPerIncidents));
            dataSources.Add(new ReportDataSource("EventToEventPerIncidentStrings", new[] { stringsItem }));
        }

        /// <summary>
        /// Adds three sources for one event pair: the timed entities, the incomplete-case entities
        /// under their own dataset name, and the strings item as a one-row EventToEventStrings
        /// dataset.
        /// </summary>
        private static void PrepareEventToEventData(string dataSetName, string incompleteDataSet, IEnumerable<IResponseEntity> responseEntities,
            IEnumerable<IIncompleteEntity> inCompleteEntities,  IEventToEventResponseSummaryStrings stringsItem, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource(dataSetName,
                                                 responseEntities));
            dataSources.Add(new ReportDataSource(incompleteDataSet,
                                                inCompleteEntities));
            dataSources.Add(new ReportDataSource("EventToEventStrings", new[] { stringsItem }));
        }

        /// <summary>
        /// The subreport definition is loaded from the embedded resource before rendering, because
        /// the viewer can resolve ResponseSummarySub only once it is registered under that name.
        /// The four parameter names must exist in the main template.
        /// </summary>
        protected override void PrepareReportDetails(LocalReport report)
        {
            report.LoadSubreportDefinition(ResponseSummarySub,
                                           ReportsConfigurationHelper.GetResourceStream(ResponseSummarySubPath));
            report.SetParameters(new ReportParameter("CallToArriveSceneDescription", _callReceiptToArriveSceneStingsItem.Description));
            report.SetParameters(new ReportParameter("DispatchToArriveSceneDescription", _vehicleDispatchToArriveSceneStringsItem.Description));
            report.SetParameters(new ReportParameter("CallToArriveScenePerIncidentDescription", _callReceiptToArriveScenePerIncidentStingsItem.Description));
            report.SetParameters(new ReportParameter("DispatchToArriveScenePerIncidentDescription", _vehicleDispatchToArriveScenePerIncidentStringsItem.Description));
            report.SubreportProcessing += ReportSubreportProcessing;
        }
    }
}
