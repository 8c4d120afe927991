// Stand-in for Microsoft.Reporting.WinForms.ReportParameterInfo (Microsoft ReportViewer, not available here): a
// parameter of a (sub)report with the values it was given.
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportParameterInfo
    {
        internal ReportParameterInfo(string name, IList<string> values)
        {
            Name = name;
            Values = values;
        }

        public string Name { get; private set; }

        public IList<string> Values { get; private set; }
    }
}
