// Stand-in for Microsoft.Reporting.WinForms.SubreportProcessingEventArgs (Microsoft ReportViewer, not available
// here): raised for each subreport instance; the handler adds the subreport's data to DataSources.
using System;

namespace Microsoft.Reporting.WinForms
{
    public sealed class SubreportProcessingEventArgs : EventArgs
    {
        internal SubreportProcessingEventArgs(string reportPath, ReportParameterInfoCollection parameters)
        {
            ReportPath = reportPath;
            Parameters = parameters;
            DataSources = new ReportDataSourceCollection();
        }

        /// <summary>The name the subreport's definition was loaded under (its ReportName in the parent).</summary>
        public string ReportPath { get; private set; }

        public ReportParameterInfoCollection Parameters { get; private set; }

        public ReportDataSourceCollection DataSources { get; private set; }
    }
}
