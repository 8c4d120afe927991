using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Threading;

using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.Resources;
using ObroRo.Common.Presentation.EventArgs;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.ReportData.Abstract;

namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels
{
    /// <summary>
    /// An implementation of <see cref="IUICancellableOperationWithIterations"/>
    /// that opens the cases committed to the report one at a time and asks them
    /// to calculate the CPR statistics.  Will then filter for statistics ranges
    /// to know which cases goes into a report and which do not.
    /// </summary>
    internal sealed class OutputToXmlCPRSummaryViewModel : CPRSummaryCancellableOperationViewModelBase
    {
        #region Constructor
        /// <summary>
        /// Construct an instance of <see cref="OutputToXmlCPRSummaryViewModel"/> class
        /// </summary>
        /// <param name="rootContext">
        /// Root context.
        /// </param>
        /// <param name="caseListViewModel">
        /// Case list view model.
        /// </param>
        /// <param name="repositorySession">
        /// Database session to be used to load cases and reports.
        /// </param>
        /// <param name="selectedCases">
        /// All cases that satisfy the case list filter.
        /// </param>
        /// <param name="caseFilter">
        /// Case list filter.
        /// </param>
        /// <param name="totalDatabaseCaseCount">
        /// Total number of cases in the database.
        /// </param>
        /// <param name="criteria">
        /// Criteria to use.
        /// </param>
        /// <param name="printMode">
        /// How the report being printed can be used to select statistics output.
        /// </param>
        public OutputToXmlCPRSummaryViewModel(IRootContext rootContext, CaseListViewModel caseListViewModel, IDatabaseRepositorySession repositorySession, IList<ICaseSummaryEntity> selectedCases, ICaseFilter caseFilter, int totalDatabaseCaseCount, ICPRSummaryCriteria criteria, PrintMode printMode)
            : base(rootContext, caseListViewModel, repositorySession, selectedCases, caseFilter, totalDatabaseCaseCount, criteria, printMode)
        {
        }

        /// <summary>
        /// Performs required actions after the iterations have completed.
        /// </summary>
        /// <param name="dispatcher">
        /// Instance of <see cref="Dispatcher"/> to use to ask free-threaded code
        /// to perform any work on the UI thread.
        /// </param>
        protected override void OnIterationsFinished(Dispatcher dispatcher)
        {
            // Formulate the report.
            XElement newReport = new XElement(
                "CPRSummaryStatistics",
                    ByReportStatistics.Select(
                        x => new XElement(
                            "IncidentStatistics",
                            GenerateXmlStatisticEntities(x))));

            // This is the file type filter passed to the save dialog.
            string filter = LocalizableReportsPrintingStrings.CPRSummaryOutputToXMLDialogFilter;
            string defaultFileName = NonLocalizableReportsPrintingStrings.CPRSummaryOutputToXMLDialogDefaultFileName;

            // The default file name is not localized, unlike the filter.
            var e = new FileForSaveRequestedEventArgs(filter, true, defaultFileName);

            // The handler is expected to set Result to the chosen path. A null or empty Result
            // means the user cancelled, and nothing is written.
            this.OnFileForSaveRequested(e);

            if (!string.IsNullOrEmpty(e.Result))
            {
                // Save writes the whole document to the path and replaces any existing file. If no
                // report matched, the root element is still written, with no children.
                newReport.Save(e.Result);
            }
        }

        /// <summary>
        /// Generate a collection of xml elements for all the pertinent
        /// CPR statistics.
        /// </summary>
        /// <param name="reportCPRStatisticsEntity">
        /// The report CPR statistics.
        /// </param>
        /// <returns>
        /// A <see cref="List{XElement}" /> containing all the generated CPR
        /// statistics <see cref="XElement" /> instances.
        /// </returns>
        private static IEnumerable<XElement> GenerateXmlStatisticEntities(
            IReportCPRStatisticsEntity reportCPRStatisticsEntity)
        {
            // These three elements are always present, always first and in this order.
            var elements = new List<XElement>
            {
                new XElement("IncidentID", reportCPRStatisticsEntity.IncidentId),
                new XElement("CaseStart", reportCPRStatisticsEntity.CaseStartString),
                new XElement("Device", reportCPRStatisticsEntity.DeviceModelString)
            };

            // The configuration is read again for each report entry. The visibility flags decide
            // which elements appear, so the XML layout changes with the configuration.
            var featureSpecificSettings =
                ApplicationWideServices
                .Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings;

            var cprSettings =
                featureSpecificSettings.CPRAnalysisSettings.CprConfiguration;

            var trueCprSettings =
                featureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration;
            
            // Elements follow the order of these calls. Moving a call changes the order of
            // elements in the output file.
            AddDoubleStatisticEntity("CPRRatio", reportCPRStatisticsEntity.Statistics.CPRRatio, cprSettings.IsCPRRatioVisible, elements);
            AddDoubleStatisticEntity("PromptedCPRRatio", reportCPRStatisticsEntity.Statistics.PromptedCPRRatio, cprSettings.IsPromptedCPRRatioVisible, elements);
            AddDoubleStatisticEntity("CompressionsRatio", reportCPRStatisticsEntity.Statistics.CompressionsRatio, cprSettings.IsCompressionsRatioVisible, elements);
            AddDoubleStatisticEntity("PromptedCompressionsRatio", reportCPRStatisticsEntity.Statistics.PromptedCompressionsRatio, cprSettings.IsPromptedCompressionsRatioVisible, elements);
            AddDoubleStatisticEntity("CompressionRate", reportCPRStatisticsEntity.Statistics.CompressionRate, cprSettings.IsCompressionRateVisible, elements);
            AddDoubleStatisticEntity("CompressionsPerMin", reportCPRStatisticsEntity.Statistics.CompressionsPerMinute, cprSettings.IsCompressionsMinuteVisible, elements);
            AddDoubleStatisticEntity("VentilationRate", reportCPRStatisticsEntity.Statistics.VentilationRate, cprSettings.IsVentilationRateVisible, elements);
            AddDoubleStatisticEntity("VentilationsPerMin", reportCPRStatisticsEntity.Statistics.VentilationsPerMinute, cprSettings.IsVentilationsMinuteVisible, elements);

            AddDoubleStatisticEntity("GoodCompressions", reportCPRStatisticsEntity.Statistics.GoodCompressions, trueCprSettings.IsGoodCompressionsVisible, elements);
            AddDoubleStatisticEntity("CompressionDepth", reportCPRStatisticsEntity.Statistics.CompressionDepth, trueCprSettings.IsCompressionDepthVisible, elements);
            AddDoubleStatisticEntity("GoodCompressionsWithTargetDepth", reportCPRStatisticsEntity.Statistics.InTargetDepthCompressions, trueCprSettings.IsCompressionDepthPercentageInTargetVisible, elements);
            // FullRecoil is controlled by a feature key and not by a visibility setting.
            AddDoubleStatisticEntity("FullRecoil", reportCPRStatisticsEntity.Statistics.FullRecoilCompressions, featureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.DisplayRecoilData), elements);

            // These remaining statistics are always written, whatever the configuration says.
            AddDoubleStatisticEntity("LongestPause", reportCPRStatisticsEntity.Statistics.LongestPause, true, elements);

            AddDoubleStatisticEntity("NumberOfShocks", reportCPRStatisticsEntity.Statistics.NumberOfShocks, true, elements);

            AddStringStatisticEntity("AnyROSC", reportCPRStatisticsEntity.Statistics.AnyROSCString, true, elements);

            AddStringStatisticEntity("CPREdited", reportCPRStatisticsEntity.IsCPREditedString, true, elements);

            return elements;
        }

        /// <summary>
        /// NaN becomes an empty element, so the element is still present but has no number.
        /// XmlConvert uses the invariant format: 0.85 is written as "0.85" even under a culture
        /// that uses a decimal comma, and infinity is written as "INF".
        /// </summary>
        private static void AddDoubleStatisticEntity(
            string name,
            double value,
            bool isEnabled,
            List<XElement> elements)
        {
            // Use XmlConvert instead of ToString() (which varies by culture). 
            AddStringStatisticEntity(
                name,
                Double.IsNaN(value) ? String.Empty : System.Xml.XmlConvert.ToString(value),
                isEnabled,
                elements);
        }

        private static void AddStringStatisticEntity(
            string name,
            string value,
            bool isEnabled,
            List<XElement> elements)
        {
            // A disabled statistic is left out of the output entirely. This is different from NaN,
            // which writes an empty element.
            if (isEnabled)
            {
                elements.Add(CreateStringXmlElement(name, value));
            }
        }

        /// <summary>
        /// Creates the string xml element.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// A <see cref="XElement"/> instance built from the given name and value
        /// strings.
        /// </returns>
        private static XElement CreateStringXmlElement(string name, string value)
        {
            // A null value gives an element with no content, the same shape as an empty string.
            return new XElement(name, value);
        }
        #endregion
    }
}
