/*
 * Builds the CPR summary report for the RDLC LocalReport engine from one ICPRSummaryReportData.
 * The constructor picks the portrait or landscape main template and hands a header and footer to
 * SummaryBase. The PrepareReportDetails override then loads the subreport definitions from
 * resource streams, some reshaped by ReportTuner for gauge layout and column widths, subscribes to
 * SubreportProcessing, and adds the top-level data sources. As the engine renders each subreport,
 * the handler matches its name and supplies incident rows, per-device rows or a single gauge
 * entity. The incident data, device data and configuration are captured at construction and shared
 * by those callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Reporting.WinForms;
using ObroRo.CodeStat.Reports.Footer;
using ObroRo.CodeStat.Reports.Gauges;
using ObroRo.CodeStat.Reports.Gauges.Abstract;
using ObroRo.CodeStat.Reports.Headers;
using ObroRo.CodeStat.Reports.Localization;
using ObroRo.CodeStat.Reports.Reports.Abstract;
using ObroRo.CodeStat.Reports.ReportCustomization;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using DataModelStrings = ObroRo.ReportsDataModel.Resources.LocalizableStrings;

namespace ObroRo.CodeStat.Reports.Reports.SummaryReports.CPRSummary
{
    /// <summary>
    /// CPR summary report.
    /// </summary>
    internal class CPRSummaryReport : SummaryBase
    {
        /// <summary>
        /// Resource names of the RDLC templates. The portrait and landscape pairs are chosen by
        /// IsReportLandscaped, both in the constructor and in PrepareSubReports.
        /// </summary>
        private const string CPRSummaryReportPortrait = "ObroRo.CodeStat.Reports.Templates.CPRSummaryPortrait.rdlc";
        private const string CPRSummaryReportLandscape = "ObroRo.CodeStat.Reports.Templates.CPRSummaryLandscape.rdlc";
        private const string CPRSummaryIncidentsSubPath = "ObroRo.CodeStat.Reports.Templates.CPRSummaryIncidents.rdlc";
        private const string CPRSummaryByDevicesSubPath = "ObroRo.CodeStat.Reports.Templates.CPRSummaryByDevicesSub.rdlc";
        private const string CPRGaugeSub = "ObroRo.CodeStat.Reports.Templates.CPRGaugeSub.rdlc";
        private const string GaugePanelContainerPortrait = "ObroRo.CodeStat.Reports.Templates.GaugePanelContainerPortrait.rdlc";
        private const string GaugePanelContainerLandscape = "ObroRo.CodeStat.Reports.Templates.GaugePanelContainerLandscape.rdlc";
        private const string LandscapeWidthCorrectorPath = "ObroRo.CodeStat.Reports.Templates.LandscapeWidthCorrector.rdlc";
        private const string PortraitWidthCorrectorPath = "ObroRo.CodeStat.Reports.Templates.PortraitWidthCorrector.rdlc";

        /// <summary>
        /// Subreport names. Each is used as the key passed to LoadSubreportDefinition and is also
        /// the ReportPath that SubreportProcessing reports back, so the switch in
        /// ReportSubreportProcessing depends on these exact values matching the templates.
        /// </summary>
        private const string GaugePanelContainer = "GaugePanelContainer";
        private const string WidthCorrector = "WidthCorrectorSub";
        private const string GaugePanel = "GaugePanel";
        private const string CPRSummaryByDevicesSub = "CPRSummaryByDevicesSub";
        private const string CPRSummaryIncidentsSub = "CPRSummaryIncidentsSub";

        /// <summary>
        /// The data is captured once so the SubreportProcessing callback can reach it without its
        /// parameters.
        /// </summary>
        private readonly ICPRSummaryReportData _reportData;
        /// <summary>
        /// These sequences are stored as given and enumerated again on every callback that uses
        /// them: once per incidents or devices subreport, and once per gauge in the Single lookup.
        /// </summary>
        private readonly IEnumerable<IReportCPRStatisticsEntity> _incidentData;
        private readonly IEnumerable<IDeviceCPRStatisticsEntity> _deviceData;
        private readonly ICPRSummaryReportConfiguration _reportConfiguration;

        /// <summary>
        /// Orientation is read here to choose the main template. PrepareSubReports reads the same
        /// flag again to choose the matching container and width-corrector templates.
        /// </summary>
        public CPRSummaryReport(ICPRSummaryReportData reportData)
            : base(
                reportData.ReportConfiguration.IsReportLandscaped
                    ? CPRSummaryReportLandscape
                    : CPRSummaryReportPortrait,
                new CPRSummaryHeader(LocalizableStrings.CPRSummaryReport, reportData),
                new ReportFooter(reportData),
                reportData.ReportConfiguration.IsReportLandscaped)
        {
            _reportData = reportData;
            _incidentData = reportData.ByReportsStatistics;
            _deviceData = reportData.ByDeviceStatistics;
            _reportConfiguration = reportData.ReportConfiguration;
        }

        /// <summary>
        /// Loads every subreport definition the main template needs. The gauge container and the
        /// width corrector follow the orientation, and the two table subreports have their widths
        /// adjusted to the configured column count. It must run before rendering, because
        /// LocalReport resolves subreports by the names registered here.
        /// </summary>
        protected void PrepareSubReports(LocalReport localReport)
        {
            var isLandscape = _reportConfiguration.IsReportLandscaped;
            var tablePath = isLandscape ? GaugePanelContainerLandscape : GaugePanelContainerPortrait;

            // This container stream is used twice: as the base for the tuned gauge panel, and
            // later as the width reference for the by-devices table.
            var gaugePanelResource = ReportsConfigurationHelper.GetResourceStream(tablePath);
            var tuner = new ReportTuner(gaugePanelResource);
            var gaugeResource = ReportsConfigurationHelper.GetResourceStream(CPRGaugeSub);
            // The container template is combined with the gauge template according to the report
            // configuration. The result is registered below as the GaugePanelContainer definition.
            var extendedGaugePanel = tuner.BuildGaugePanel(gaugeResource, _reportConfiguration);

            localReport.LoadSubreportDefinition(GaugePanelContainer, extendedGaugePanel);
            // The plain gauge template is registered under GaugePanel from a newly opened stream.
            // Its renders arrive in the handler's GaugePanel case with GaugeType and DeviceModel
            // parameters.
            localReport.LoadSubreportDefinition(GaugePanel, ReportsConfigurationHelper.GetResourceStream(CPRGaugeSub));

            var widthCorrectorPath = isLandscape ? LandscapeWidthCorrectorPath : PortraitWidthCorrectorPath;
            var widthReportResource = ReportsConfigurationHelper.GetResourceStream(widthCorrectorPath);
            // The width corrector is loaded as its own subreport, and the same stream is passed
            // below as the width reference for the incidents table.
            localReport.LoadSubreportDefinition(WidthCorrector, widthReportResource);

            var incidentsResource = ReportsConfigurationHelper.GetResourceStream(CPRSummaryIncidentsSubPath);

            var incidentsTuner = new ReportTuner(incidentsResource);

            // The column count is the visible configured columns plus 6. For example, 10 visible
            // columns give 16. Three extra widths of 1.25 are passed alongside it.
            var incidentsSubReport = incidentsTuner.CorrectTableWidth(widthReportResource, _reportConfiguration.TablesConfiguration.VisibleColumnCount + 6, null, new[] { 1.25, 1.25, 1.25 });

            localReport.LoadSubreportDefinition(CPRSummaryIncidentsSub, incidentsSubReport);

            var byDevicesResource = ReportsConfigurationHelper.GetResourceStream(CPRSummaryByDevicesSubPath);
            var byDeviceTuner = new ReportTuner(byDevicesResource);

            // This adds one column when SummaryLongestPauseVisible is false and none when it is
            // true. With 8 visible columns, that gives 9 or 8. The setting is read from the
            // application-wide configuration service on each call.
            int additionalColumns = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryLongestPauseVisible ? 0 : 1;
            // The by-devices table is width-corrected against the gauge container stream rather
            // than the width corrector, and it gets a single extra width of 1.25.
            localReport.LoadSubreportDefinition(CPRSummaryByDevicesSub, byDeviceTuner.CorrectTableWidth(gaugePanelResource, _reportConfiguration.TablesConfiguration.VisibleColumnCount + additionalColumns, null, new[] { 1.25 }));
        }

        // http://msdn.microsoft.com/en-us/library/ms251093.aspx
        private void ReportSubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Names without a case here, such as GaugePanelContainer and WidthCorrectorSub, get no
            // data sources from this handler.
            switch (e.ReportPath)
            {
                case CPRSummaryIncidentsSub:
                    PrepareCPRSummaryIncidents(_incidentData, e.DataSources);
                    break;
                case CPRSummaryByDevicesSub:
                    PrepareCPRSummaryDevicesSub(_deviceData, e.DataSources);
                    break;
                case GaugePanel:
                    // The first value of each subreport parameter is converted to int and then
                    // cast to the enum. A missing parameter or an empty value list throws here.
                    var gaugeType = Convert.ToInt32(e.Parameters["GaugeType"].Values[0]);
                    var deviceModel = Convert.ToInt32(e.Parameters["DeviceModel"].Values[0]);

                    var gauge = (GaugeType)gaugeType;
                    var currentModel = (DeviceModel)deviceModel;

                    // Single requires exactly one device row with this model. It throws if the
                    // device data has none or several, so every gauge rendered must refer to a
                    // model present once in ByDeviceStatistics.
                    var gaugeEntity = CreateGaugeEntity(gauge, _deviceData.Single(it => it.DeviceModel == currentModel));
                    var datasource = new[] { gaugeEntity };
                    // The gauge subreport binds to a dataset named GaugeData, holding one entity.
                    e.DataSources.Add(new ReportDataSource("GaugeData", datasource));
                    break;
            }
        }

        /// <summary>
        /// Joins a caption and its divisor caption with a newline, giving a two-line gauge title.
        /// </summary>
        private static string CreateGaugeTitle(string firstLine, string secondLine)
        {
            return firstLine + Environment.NewLine + secondLine;
        }

        /// <summary>
        /// Maps a gauge type to a GaugeEntityImpl built from four things: a title, the numeric
        /// value, its display string, and a gauge label with a unit suffix. Ratio gauges append a
        /// percent sign, and per-minute gauges append the minute unit. An undefined GaugeType value
        /// reaches the default case, where Enum.GetName returns null, so the exception carries no
        /// name.
        /// </summary>
        private static IGaugeEntity CreateGaugeEntity(GaugeType gauge, ICPRStatisticsEntity statistics)
        {
            switch (gauge)
            {
                // The ratio titles use CreateGaugeTitle to put the divisor caption on a second
                // line.
                case GaugeType.CPRRatio:
                    return new GaugeEntityImpl(CreateGaugeTitle(LocalizableStrings.CPRRatio, LocalizableStrings.TotalTimeDevisor),
                                               statistics.CPRRatio,
                                               statistics.CPRRatioString,
                                               statistics.CPRRatioGaugeString + DataModelStrings.PercentSign);
                // When the rate is NaN, the gauge string is shown without the per-minute suffix.
                // Otherwise the suffix is appended, giving the gauge string followed by
                // MinuteDevisor.
                case GaugeType.CompressionRate:
                    return new GaugeEntityImpl(LocalizableStrings.CompressionRate,
                                               statistics.CompressionRate,
                                               statistics.CompressionRateString,
                                               double.IsNaN(statistics.CompressionRate)
                                                   ? statistics.CompressionRateGaugeString
                                                   : statistics.CompressionRateGaugeString +
                                                     LocalizableStrings.MinuteDevisor);
                case GaugeType.PromptedCompressionsRatio:
                    return new GaugeEntityImpl(CreateGaugeTitle(LocalizableStrings.PromptedCompressionsRatio, LocalizableStrings.PromptedCPRTimeDevisor),
                                               statistics.PromptedCompressionsRatio,
                                               statistics.PromptedCompressionRatioString,
                                               statistics.PromptedCompressionsRatioGaugeString + DataModelStrings.PercentSign);
                case GaugeType.PromptedCPRRatio:
                    return new GaugeEntityImpl(CreateGaugeTitle(LocalizableStrings.PromptedCPRRatio, LocalizableStrings.PromptedCPRTimeDevisor),
                                               statistics.PromptedCPRRatio,
                                               statistics.PromptedCPRRatioString,
                                               statistics.PromptedCPRRatioGaugeString + DataModelStrings.PercentSign);
                case GaugeType.CompressionsPerMin:
                    return new GaugeEntityImpl(LocalizableStrings.CompressionsPerMin,
                                               statistics.CompressionsPerMinute,
                                               statistics.CompressionsPerMinuteString,
                                               double.IsNaN(statistics.CompressionsPerMinute)
                                                   ? statistics.CompressionsPerMinuteGaugeString
                                                   : statistics.CompressionsPerMinuteGaugeString +
                                                     LocalizableStrings.MinuteDevisor);
                case GaugeType.VentilationRate:
                    return new GaugeEntityImpl(LocalizableStrings.VentilationRate,
                                               statistics.VentilationRate,
                                               statistics.VentilationRateString,
                                               double.IsNaN(statistics.VentilationRate)
                                                   ? statistics.VentilationRateGaugeString
                                                   : statistics.VentilationRateGaugeString +
                                                     LocalizableStrings.MinuteDevisor);
                case GaugeType.VentilationsPerMin:
                    return new GaugeEntityImpl(LocalizableStrings.VentilationsPerMin,
                                               statistics.VentilationsPerMinute,
                                               statistics.VentilationsPerMinuteString,
                                               double.IsNaN(statistics.VentilationsPerMinute)
                                                   ? statistics.VentilationsPerMinuteGaugeString
                                                   : statistics.VentilationsPerMinuteGaugeString +
                                                     LocalizableStrings.MinuteDevisor);
                case GaugeType.CompressionsRatio:
                    return new GaugeEntityImpl(CreateGaugeTitle(LocalizableStrings.CompressionsRatio, LocalizableStrings.TotalTimeDevisor),
                                               statistics.CompressionsRatio,
                                               statistics.CompressionRatioString,
                                               statistics.CompressionsRatioGaugeString + DataModelStrings.PercentSign);
                case GaugeType.CompressionDepth:
                {
                    // The depth unit comes from the application configuration at each call. Only
                    // DEPTH_UNITS_CM selects centimetres, and every other value falls back to
                    // inches.
                    var depthUnit = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MeasurementUnits.Depth;

                    return new GaugeEntityImpl(LocalizableStrings.CompressionDepth,
                                               statistics.CompressionDepth,
                                               statistics.CompressionDepthString,
                                               statistics.CompressionDepthGaugeString +
                                               (depthUnit == DEPTH_UNITS.DEPTH_UNITS_CM
                                                   ? LocalizableStrings.DepthUnitsCm
                                                   : LocalizableStrings.DepthUnitsInches));
                }
                // The percentage gauges below have no NaN check and always append the percent
                // sign.
                case GaugeType.InTargetDepthCompressions:
                    return new GaugeEntityImpl(LocalizableStrings.InTargetDepthCompr,
                                               statistics.InTargetDepthCompressions,
                                               statistics.InTargetDepthCompressionsString,
                                               statistics.InTargetDepthCompressionsGaugeString + DataModelStrings.PercentSign);
                case GaugeType.FullRecoilCompressions:
                    return new GaugeEntityImpl(LocalizableStrings.FullRecoilCompr,
                                               statistics.FullRecoilCompressions,
                                               statistics.FullRecoilCompressionsString,
                                               statistics.FullRecoilCompressionsGaugeString + DataModelStrings.PercentSign);
                case GaugeType.GoodCompressions:
                    return new GaugeEntityImpl(LocalizableStrings.GoodCompr, statistics.GoodCompressions, statistics.GoodCompressionsString, statistics.GoodCompressionsGaugeString + DataModelStrings.PercentSign);

                default:
                    // Any gauge type without a case above ends here instead of producing a default
                    // entity.
                    throw new InvalidEnumArgumentException(Enum.GetName(typeof(GaugeType), gauge));
            }
        }

        /// <summary>
        /// Exposes the tables configuration to the main template as a one-row dataset named
        /// ConfigurationSet.
        /// </summary>
        private static void PrepareConfiguration(ReportDataSourceCollection dataSources, ICPRSummaryReportConfiguration reportConfiguration)
        {
            dataSources.Add(new ReportDataSource("ConfigurationSet", new[] { reportConfiguration.TablesConfiguration }));
        }

        /// <summary>
        /// Builds a single CPRSummaryNote from the selection criteria and adds it as the
        /// CPRSummaryNote dataset.
        /// </summary>
        private static void PrepareCPRNote(ICPRSummaryCriteria criteria, ReportDataSourceCollection dataSources)
        {
            dataSources.Add(new ReportDataSource("CPRSummaryNote", new[] { new CPRSummaryNote(criteria) }));
        }

        private static void PrepareCPRSummaryDevicesSub(IEnumerable<IDeviceCPRStatisticsEntity> deviceData, ReportDataSourceCollection dataSources)
        {
            // The projection is lazy, so it runs when the report engine enumerates the data
            // source. Its property names become the field names the subreport binds to, so
            // renaming one breaks that binding.
            var data = deviceData.Select(it => new
            {
                it.DeviceModel,
                it.DeviceModelString,
                it.CPRRatio,
                it.CPRRatioString,
                it.CompressionRate,
                it.CompressionRateString,
                it.CompressionsPerMinute,
                it.CompressionsPerMinuteString,
                it.CompressionsRatio,
                it.CompressionRatioString,
                it.PromptedCompressionRatioString,
                it.PromptedCompressionsRatio,
                it.PromptedCPRRatio,
                it.PromptedCPRRatioString,
                it.VentilationRate,
                it.VentilationRateString,
                it.VentilationsPerMinute,
                it.VentilationsPerMinuteString,
                it.CompressionDepthString,
                it.InTargetDepthCompressionsString,
                it.FullRecoilCompressionsString,
                it.GoodCompressionsString
            });

            // ByDevicesStat and Strings must match the dataset names in the by-devices subreport
            // template. Strings supplies one object of localized captions.
            dataSources.Add(new ReportDataSource("ByDevicesStat", data));
            dataSources.Add(new ReportDataSource("Strings", new[] { new CPRSummaryByDevicesStrings() }));
        }

        /// <summary>
        /// Flattens each incident and its nested Statistics into one row, adding fields such as
        /// LongestPauseString, NumberOfShocksString and AnyROSCString that the by-devices rows
        /// lack.
        /// </summary>
        private static void PrepareCPRSummaryIncidents(IEnumerable<IReportCPRStatisticsEntity> reportData, ReportDataSourceCollection dataSources)
        {
            // http://msdn.microsoft.com/en-us/library/bb882641.aspx
            var data = reportData.Select(it => new
            {
                it.Id,
                it.DeviceModel,
                it.DeviceModelString,
                it.CaseStart,
                it.CaseStartString,
                it.IncidentId,
                it.IsCPREdited,
                it.IsCPREditedString,
                it.Statistics.CPRRatio,
                it.Statistics.CPRRatioString,
                it.Statistics.CompressionRate,
                it.Statistics.CompressionRateString,
                it.Statistics.CompressionsPerMinute,
                it.Statistics.CompressionsPerMinuteString,
                it.Statistics.CompressionsRatio,
                it.Statistics.CompressionRatioString,
                it.Statistics.PromptedCompressionRatioString,
                it.Statistics.PromptedCompressionsRatio,
                it.Statistics.PromptedCPRRatio,
                it.Statistics.PromptedCPRRatioString,
                it.Statistics.VentilationRate,
                it.Statistics.VentilationRateString,
                it.Statistics.VentilationsPerMinute,
                it.Statistics.VentilationsPerMinuteString,
                it.Statistics.CompressionDepthString,
                it.Statistics.InTargetDepthCompressionsString,
                it.Statistics.FullRecoilCompressionsString,
                it.Statistics.GoodCompressionsString,
                it.Statistics.LongestPauseString,
                it.Statistics.NumberOfShocksString,
                it.Statistics.AnyROSCString
            });

            // CPRSummaryIncidentsDataSet and Strings must match the dataset names in the incidents
            // subreport template.
            dataSources.Add(new ReportDataSource("CPRSummaryIncidentsDataSet", data));
            dataSources.Add(new ReportDataSource("Strings", new[] { new CPRSummaryIncidentsStrings() }));
        }

        #region Overrides of SummaryBase

        /// <summary>
        /// The subreport definitions are loaded first, then the handler is attached, then the
        /// top-level datasets are added. All of this has to happen before the report is processed,
        /// since subreport data is supplied only through the handler during rendering.
        /// </summary>
        protected override void PrepareReportDetails(LocalReport report)
        {
            // Registers the definitions under the names that ReportSubreportProcessing later
            // switches on.
            PrepareSubReports(report);

            // The handler is attached once per call, and it fills data for every subreport
            // instance as it renders.
            report.SubreportProcessing += ReportSubreportProcessing;
            PrepareConfiguration(report.DataSources, _reportData.ReportConfiguration);
            PrepareCPRNote(_reportData.ReportConfiguration.Criteria, report.DataSources);
        }

        #endregion
    }
}
