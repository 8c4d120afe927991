/*
 * Primary filter limited to a fixed number of most recent cases, exposed through
 * MostRecentCaseCount.
 */
using System;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public sealed class PrimaryMostRecentCasesFilterViewModel : PrimaryFilterViewModel
    {
        private readonly int _mostRecentCaseCount;

        public PrimaryMostRecentCasesFilterViewModel( string displayName, int mostRecentCaseCount )
            : base( displayName, PrimaryFilterType.RecentCases )
        {
            // Counts below 1 are rejected, so 0 or any negative number throws; 1 is the smallest
            // allowed count.
            if( mostRecentCaseCount < 1 )
                throw new ArgumentOutOfRangeException( "mostRecentCaseCount" );

            _mostRecentCaseCount = mostRecentCaseCount;
        }

        public override int MostRecentCaseCount
        {
            get { return _mostRecentCaseCount; }
        }
    }
}
