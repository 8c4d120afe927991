/*
 * Represents one raised event by pairing the event it came from with its arguments, and supplies
 * the filter used to thin out a queue of such occurrences before it is flushed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    public class EntityEventOccurrence<TEventArgs> : EntityEventOccurrence where TEventArgs : EventArgs
    {
        private readonly EntityEvent<TEventArgs> _associatedEvent;
        private readonly TEventArgs _eventArgs;

        public EntityEventOccurrence(EntityEvent<TEventArgs> associatedEvent, TEventArgs eventArgs)
        {
            if (associatedEvent == null)
            {
                throw  new ArgumentNullException("associatedEvent");
            }
            _associatedEvent = associatedEvent;

            if (eventArgs == null)
            {
                throw  new ArgumentNullException("eventArgs");
            }
            _eventArgs = eventArgs;
        }

        public EntityEvent<TEventArgs> AssociatedEvent
        {
            get { return _associatedEvent; }
        }

        public TEventArgs EventArgs
        {
            get { return _eventArgs; }
        }

        public override void Invoke()
        {
            // Subscribers are read when the occurrence runs, not when it was raised, so handlers
            // removed during editing do not receive postponed occurrences.
            _associatedEvent.EventManager.Dispatcher.InvokeEventHandlerWithDispatcher(
                _associatedEvent.Subscribers,
                _associatedEvent.Sender, _eventArgs);
        }
    }

    public static class EntityEventFilters
    {
        public static IEnumerable<EntityEventOccurrence<TEventArgs>> EliminateDuplicatesFilter<TEventArgs>(
            IEnumerable<EntityEventOccurrence<TEventArgs>> source) where TEventArgs : EventArgs
        {
            // Groups occurrences by the arguments' own Equals and GetHashCode and keeps the
            // latest-stamped one in each group. Occurrences stamped 2 and 5 with equal arguments
            // leave only 5, which is delivered at that later position.
            return source
                .GroupBy(item => item.EventArgs)
                .Select(gr => gr.OrderByDescending(x => x.InvocationOrder).First());
        }
    }
}
