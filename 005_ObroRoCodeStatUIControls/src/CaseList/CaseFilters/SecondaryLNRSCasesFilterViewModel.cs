/*
 * Describes a secondary case filter of the cases-from-LNRS kind; it carries only a display name
 * and no event or report types.
 */
using ObroRo.CodeStatDataModel;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public class SecondaryLNRSCasesFilterViewModel : SecondaryFilterViewModel
    {
        public SecondaryLNRSCasesFilterViewModel(string displayName)
            : base(displayName, SecondaryFilterType.CasesFromLNRS)
        {
        }
    }
}
