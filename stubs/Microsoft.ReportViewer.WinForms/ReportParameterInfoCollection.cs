// Stand-in for Microsoft.Reporting.WinForms.ReportParameterInfoCollection (Microsoft ReportViewer, not available here).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Reporting.WinForms
{
    public sealed class ReportParameterInfoCollection : ReadOnlyCollection<ReportParameterInfo>
    {
        internal ReportParameterInfoCollection(IList<ReportParameterInfo> parameters)
            : base(parameters)
        {
        }

        /// <summary>The parameter of that name; null when there is none.</summary>
        public ReportParameterInfo this[string name]
        {
            get { return this.FirstOrDefault(it => it.Name == name); }
        }
    }
}
