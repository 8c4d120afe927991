/*
 * Start-range filter running from timeSpanBackFromNow before now up to now. Both lambdas read
 * DateTime.Now when invoked, so 24 hours means the last 24 hours from that moment.
 */
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public class PrimaryByCaseStartTimeNotEarlierThanViewModel : PrimaryByCaseStartDateRangeFilterViewModel
    {
        public PrimaryByCaseStartTimeNotEarlierThanViewModel( string displayName, TimeSpan timeSpanBackFromNow )
            : base( displayName, () => DateTime.Now - timeSpanBackFromNow, () => DateTime.Now )
        {
        }
    }
}
