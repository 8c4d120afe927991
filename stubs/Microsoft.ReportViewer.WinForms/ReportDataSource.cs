// Stand-in for Microsoft.Reporting.WinForms.ReportDataSource (Microsoft ReportViewer, not available here): one data
// set of a report, matched by name to a DataSet of the report definition; its rows are the items of Value.
namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
