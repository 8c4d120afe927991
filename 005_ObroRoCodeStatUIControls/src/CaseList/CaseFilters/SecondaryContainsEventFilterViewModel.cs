/*
 * Describes a secondary case filter of the contains-events kind. It is built from a display name
 * and any number of event types, and exposes that fixed set of event types to whatever applies the
 * filter.
 */
using System.Collections.Generic;
using ObroRo.CodeStatDataModel;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseList.CaseFilters
{
    public class SecondaryContainsEventFilterViewModel : SecondaryFilterViewModel
    {
        readonly List<EventType> _eventTypes;

        /// <summary>
        /// The params array is copied into a new list, so later changes to the caller's array do
        /// not change the filter; zero event types gives an empty list.
        /// </summary>
        public SecondaryContainsEventFilterViewModel(string displayName, params EventType[] eventTypes)
            : base(displayName, SecondaryFilterType.ContainsEvents)
        {
            _eventTypes = new List<EventType>(eventTypes);
        }

        public override IList<EventType> EventTypes
        {
            get { return _eventTypes; }
        }
    }
}
