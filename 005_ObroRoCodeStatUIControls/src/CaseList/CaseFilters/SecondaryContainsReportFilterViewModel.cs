/*
 * Describes a secondary case filter over report types. The inversed flag picks the filter kind:
 * true means cases that do not contain these reports, false means cases that contain them.
 */
using System.Collections.Generic;
using ObroRo.CodeStatDataModel;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public class SecondaryContainsReportFilterViewModel : SecondaryFilterViewModel
    {
        readonly List<ReportType> _reportTypes;

        public SecondaryContainsReportFilterViewModel(string displayName, bool inversed, params ReportType[] reportTypes) 
            : base(displayName, inversed ? SecondaryFilterType.DoesNotContainReports : SecondaryFilterType.ContainsReports)
        {
            // The list is a copy of the params array, so the caller's array and this filter stay
            // independent.
            _reportTypes = new List<ReportType>(reportTypes);
        }

        public override IList<ReportType> ReportTypes
        {
            get { return _reportTypes; }
        }
    }
}
