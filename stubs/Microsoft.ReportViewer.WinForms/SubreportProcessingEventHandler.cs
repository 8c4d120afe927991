// Stand-in for Microsoft.Reporting.WinForms.SubreportProcessingEventHandler (Microsoft ReportViewer, not available here).
namespace Microsoft.Reporting.WinForms
{
    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);
}
