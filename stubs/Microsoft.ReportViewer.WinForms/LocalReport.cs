// Stand-in for Microsoft.Reporting.WinForms.LocalReport (Microsoft ReportViewer, not available here): holds a report
// definition (RDL 2008 / RDLC), the subreport definitions, the data sources and parameter values, and renders the
// report through its own small renderer (Rendering/): "Image" with EMF output, one stream per page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Reporting.WinForms.Rendering;

namespace Microsoft.Reporting.WinForms
{
    public sealed class LocalReport : IDisposable
    {
        private XDocument _definition;
        private readonly Dictionary<string, XDocument> _subreportDefinitions = new Dictionary<string, XDocument>();
        private readonly Dictionary<string, IList<string>> _parameterValues = new Dictionary<string, IList<string>>();

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        public ReportDataSourceCollection DataSources { get; private set; }

        /// <summary>Kept for the caller; a subreport that can't be shown always says so on the page.</summary>
        public bool ShowDetailedSubreportMessages { get; set; }

        /// <summary>Raised once for each subreport instance, so that its data sources can be given.</summary>
        public event SubreportProcessingEventHandler SubreportProcessing;

        public void LoadReportDefinition(Stream report)
        {
            _definition = XDocument.Load(report);
        }

        public void LoadSubreportDefinition(string reportName, Stream report)
        {
            _subreportDefinitions[reportName] = XDocument.Load(report);
        }

        public void LoadSubreportDefinition(string reportName, TextReader report)
        {
            _subreportDefinitions[reportName] = XDocument.Load(report);
        }

        public void SetParameters(ReportParameter parameter)
        {
            _parameterValues[parameter.Name] = parameter.Values.Cast<string>().ToList();
        }

        /// <summary>
        /// Renders the report as EMF pages (the "Image" format with OutputFormat EMF, the one the callers ask for); the
        /// device info gives the page size and margins (PageWidth, PageHeight, MarginTop, ... as "8.5in").
        /// </summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            if (_definition == null)
                throw new InvalidOperationException("A report definition has not been specified.");

            var renderer = new ReportRenderer(_subreportDefinitions, OnSubreportProcessing);
            var pages = renderer.Render(_definition, DataSources, _parameterValues, XElement.Parse(deviceInfo));

            for (int pageIndex = 0; pageIndex < pages.Count; pageIndex++)
            {
                var stream = createStream("Page" + (pageIndex + 1), "emf", null, "image/x-emf", true);
                var bytes = pages[pageIndex];
                stream.Write(bytes, 0, bytes.Length);
            }
            warnings = new Warning[0];
        }

        private ReportDataSourceCollection OnSubreportProcessing(string reportPath, ReportParameterInfoCollection parameters)
        {
            var args = new SubreportProcessingEventArgs(reportPath, parameters);
            var handler = SubreportProcessing;
            if (handler != null)
                handler(this, args);
            return args.DataSources;
        }

        public void Dispose()
        {
        }
    }
}
