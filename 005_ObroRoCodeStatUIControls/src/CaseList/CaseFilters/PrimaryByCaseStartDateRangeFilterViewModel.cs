/*
 * Primary filter whose case start bounds come from delegates supplied by the caller. Each delegate
 * is wrapped in a DynamicValue and exposed through the overridden StartDateMin and StartDateMax
 * getters. The base receives PrimaryFilterType.ByStartTime.
 */
using System;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public class PrimaryByCaseStartDateRangeFilterViewModel : PrimaryFilterViewModel
    {
        private readonly DynamicValue<DateTime> _startDateMin;
        private readonly DynamicValue<DateTime> _startDateMax;

        public PrimaryByCaseStartDateRangeFilterViewModel( string displayName, Func<DateTime> startDateMin, Func<DateTime> startDateMax )
            : base( displayName, PrimaryFilterType.ByStartTime )
        {
            _startDateMin = new DynamicValue<DateTime>( startDateMin );
            _startDateMax = new DynamicValue<DateTime>( startDateMax );
        }

        public override DateTime? StartDateMin
        {
            get { return _startDateMin.Value; }
            // The bounds come only from the delegates, so writes from outside are refused with
            // NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public override DateTime? StartDateMax
        {
            get { return _startDateMax.Value; }
            set { throw new NotSupportedException(); }
        }
    }
}
