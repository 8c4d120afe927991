// Stand-in for Microsoft.Reporting.WinForms.ReportDataSourceCollection (Microsoft ReportViewer, not available here).
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
        /// <summary>The data source of that name; null when there is none.</summary>
        public ReportDataSource this[string name]
        {
            get { return this.FirstOrDefault(it => it.Name == name); }
        }
    }
}
