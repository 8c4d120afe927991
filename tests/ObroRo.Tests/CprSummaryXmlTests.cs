/*
 * Writes the CPR summary of two reports to XML and checks the result. First, the Case Review
 * services are registered. Next, the configuration service is swapped for a nested chain of
 * Forwarding wrappers that answer a few getters. The operation's non-public ByReportStatistics
 * list is then filled by reflection, and its non-public OnIterationsFinished is invoked. The
 * FileForSaveRequested handler answers with a temp file, which is loaded as XML and checked for
 * element order, invariant-format numbers, empty figures and left-out elements. Dispose deletes
 * the file and registers the default services again, so later tests sharing the
 * ApplicationWideServices collection start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Threading;
using System.Xml.Linq;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.Reports.Enumerations;
using ObroRo.CodeStat.UI.Controls.ReportsPrinting.ViewModels;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// CPR summary to XML (005 OutputToXmlCPRSummaryViewModel): the per-report CPR statistics gathered by
    /// the operation are written as XML to the file the user picks. Under Mono the operation's iterations
    /// can't run (WindowsBase's Dispatcher.Invoke never returns there), so the test hands the operation
    /// its gathered statistics and runs the step that follows the iterations.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CprSummaryXmlTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file at once. Its path is handed to the operation as
        /// the save target and deleted in Dispose.
        /// </summary>
        private readonly string _path = Path.GetTempFileName();

        public CprSummaryXmlTests()
        {
            // xUnit makes a new instance for each fact, so these services are registered before
            // every test and replaced again in Dispose.
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            File.Delete(_path);
            // Putting the defaults back undoes both this registration and the configuration
            // registered by UseConfiguration.
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void CprSummaryXml_WritesTheStatisticsOfEachReport()
        {
            // CPR ratio and compression rate shown, ventilation rate hidden; depth in cm (Mono can't read the locale default).
            UseConfiguration(cprRatioVisible: true, compressionRateVisible: true, ventilationRateVisible: false);
            // The first report has 300 of 400 valid seconds with CPR, so its CPR ratio is 300 /
            // 400 = 75 percent. Rate 112.5, longest pause 12.5 and 2 shocks are each expected back
            // as written.
            var first = new ReportCPRStatisticsEntity("I-1", new DateTime(2020, 1, 2, 3, 4, 5), DeviceModel.LP15, true,
                                                      new CprFigures { TotalTimeValidExSec = 400, TotalTimeCprDuringValidSec = 300, MedianCompressionRatePerMin = 112.5, CompressionLongestPause = 12.5, ShockCount = 2 });
            // The second report has no case start and no median compression rate set. Its ratio is
            // 50 / 200 = 25, and its rate element is expected to be empty.
            var second = new ReportCPRStatisticsEntity("I-2", null, DeviceModel.LP20, false,
                                                       new CprFigures { TotalTimeValidExSec = 200, TotalTimeCprDuringValidSec = 50 });

            var operation = new OutputToXmlCPRSummaryViewModel(new PopupRootContextViewModel(), null, Stand<IDatabaseRepositorySession>(),
                                                               new List<ICaseSummaryEntity>(), Stand<ICaseFilter>(), 2, new CPRSummaryCriteria(), PrintMode.Unknown);
            string requestedName = null;
            // The handler records the default name it is offered and answers with the temp path,
            // which is where the XML ends up.
            operation.FileForSaveRequested += (s, e) => { requestedName = e.DefaultName; e.Result = _path; };
            // ByReportStatistics is non-public and declared on the base class, so it is looked up
            // there. The cast lets the test add to the very list the operation reads.
            var gathered = (List<IReportCPRStatisticsEntity>)typeof(CPRSummaryCancellableOperationViewModelBase)
                .GetProperty("ByReportStatistics", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(operation);
            gathered.Add(first);
            gathered.Add(second);

            // The current thread's dispatcher is passed in, and the step that writes the file is
            // run directly.
            typeof(OutputToXmlCPRSummaryViewModel).GetMethod("OnIterationsFinished", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(operation, new object[] { Dispatcher.CurrentDispatcher });

            Assert.False(string.IsNullOrEmpty(requestedName));
            XElement root = XDocument.Load(_path).Root;
            Assert.Equal("CPRSummaryStatistics", root.Name.LocalName);
            XElement[] incidents = root.Elements("IncidentStatistics").ToArray();
            Assert.Equal(2, incidents.Length);
            // The case's identity first, the statistics that are always written last.
            string[] names = incidents[0].Elements().Select(e => e.Name.LocalName).ToArray();
            // The case's identity comes first in a fixed order: IncidentID, CaseStart, Device.
            Assert.Equal(new[] { "IncidentID", "CaseStart", "Device" }, names.Take(3).ToArray());
            Assert.Equal(new[] { "LongestPause", "NumberOfShocks", "AnyROSC", "CPREdited" }, names.Skip(names.Length - 4).ToArray());
            Assert.Equal("I-1", (string)incidents[0].Element("IncidentID"));
            Assert.Equal(first.CaseStartString, (string)incidents[0].Element("CaseStart"));
            Assert.Equal(first.DeviceModelString, (string)incidents[0].Element("Device"));
            // 300 of 400 valid seconds with CPR; numbers in the invariant format.
            Assert.Equal("75", (string)incidents[0].Element("CPRRatio"));
            Assert.Equal("112.5", (string)incidents[0].Element("CompressionRate"));
            Assert.Equal("12.5", (string)incidents[0].Element("LongestPause"));
            Assert.Equal("2", (string)incidents[0].Element("NumberOfShocks"));
            Assert.Equal(first.IsCPREditedString, (string)incidents[0].Element("CPREdited"));
            // Hidden by the configuration, and recoil without the feature key: left out.
            Assert.Null(incidents[0].Element("VentilationRate"));
            Assert.Null(incidents[0].Element("FullRecoil"));
            // A statistic without a figure is written empty.
            Assert.Equal("25", (string)incidents[1].Element("CPRRatio"));
            Assert.Equal(string.Empty, (string)incidents[1].Element("CompressionRate"));
        }

        /// <summary>
        /// Builds one wrapper for each level from the configuration service down to the CPR
        /// configuration and the measurement units, innermost first. Each outer wrapper's getter
        /// returns the inner wrapper, and the dictionary keys are the getters' method names.
        /// </summary>
        private static void UseConfiguration(bool cprRatioVisible, bool compressionRateVisible, bool ventilationRateVisible)
        {
            var configuration = ApplicationWideServices.Lookup<IConfigurationService>();
            var featureSettings = configuration.Configuration.FeatureSpecificSettings;
            var cpr = Forwarding.Create(featureSettings.CPRAnalysisSettings.CprConfiguration, new Dictionary<string, object>
            {
                { "get_IsCPRRatioVisible", cprRatioVisible },
                { "get_IsCompressionRateVisible", compressionRateVisible },
                { "get_IsVentilationRateVisible", ventilationRateVisible }
            });
            var analysis = Forwarding.Create(featureSettings.CPRAnalysisSettings, new Dictionary<string, object> { { "get_CprConfiguration", cpr } });
            // This wrapper has no object underneath and answers only Depth, with centimetres.
            var units = Forwarding.Create<IMeasurementUnits>(null, new Dictionary<string, object> { { "get_Depth", DEPTH_UNITS.DEPTH_UNITS_CM } });
            var settings = Forwarding.Create(featureSettings, new Dictionary<string, object> { { "get_MeasurementUnits", units }, { "get_CPRAnalysisSettings", analysis } });
            var product = Forwarding.Create(configuration.Configuration, new Dictionary<string, object> { { "get_FeatureSpecificSettings", settings } });
            // Registering the outermost wrapper replaces the configuration service for every later
            // lookup, until Dispose registers the defaults again.
            ApplicationWideServices.Register(Forwarding.Create(configuration, new Dictionary<string, object> { { "get_Configuration", product } }));
        }

        /// <summary>
        /// A stand-in whose members are never called here (every call gives the default value).
        /// </summary>
        private static T Stand<T>()
        {
            // With an empty dictionary no getter is answered, and the wrapped object is
            // default(T).
            return Forwarding.Create<T>(default(T), new Dictionary<string, object>());
        }
    }
}
