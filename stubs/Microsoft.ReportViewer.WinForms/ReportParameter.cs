// Stand-in for Microsoft.Reporting.WinForms.ReportParameter (Microsoft ReportViewer, not available here): a value
// handed to a report parameter of the definition.
using System.Collections.Specialized;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new StringCollection { value };
        }

        public string Name { get; private set; }

        public StringCollection Values { get; private set; }
    }
}
