// Stand-in for Microsoft.Reporting.WinForms.ReportDataSourceCollection (Microsoft ReportViewer, not available here).
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }
}
