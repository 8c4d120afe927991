/*
 * Primary case-list filter that only forwards a display name and PrimaryFilterType.Undefined to
 * its base, adding no criteria of its own.
 */
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    public class PrimaryAllCasesFilterViewModel : PrimaryFilterViewModel
    {
        public PrimaryAllCasesFilterViewModel( string displayName )
            : base( displayName, PrimaryFilterType.Undefined )
        {
        }
    }
}
