/*
 * Primary filter with nothing beyond its display name, passing PrimaryFilterType.NeedsAssistance
 * to the base.
 */
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public sealed class PrimaryNeedsAssistanceCaseFilterViewModel : PrimaryFilterViewModel
    {
        public PrimaryNeedsAssistanceCaseFilterViewModel( string displayName )
            : base( displayName, PrimaryFilterType.NeedsAssistance )
        {
        }
    }
}
