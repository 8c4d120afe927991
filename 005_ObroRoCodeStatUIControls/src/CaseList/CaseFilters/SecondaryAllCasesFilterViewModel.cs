/*
 * Secondary filter that adds no criteria and hands SecondaryFilterType.Undefined to its base; the
 * case-list filters use it as the off entry.
 */
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    public class SecondaryAllCasesFilterViewModel : SecondaryFilterViewModel
    {
        public SecondaryAllCasesFilterViewModel( string displayName )
            : base( displayName, SecondaryFilterType.Undefined )
        {
        }
    }
}
