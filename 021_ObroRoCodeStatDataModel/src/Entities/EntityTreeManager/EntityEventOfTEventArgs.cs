/*
 * Typed entity event that keeps its own subscriber list and a queue of postponed occurrences.
 * RaiseEvent either delivers an occurrence at once or, while the manager reports events suspended,
 * stamps it and queues it. The manager later calls DequeuePostponedEvents, which applies this
 * event's filter and empties the queue. Separate locks guard the subscribers and the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    public class EntityEvent<TEventArgs> : EntityEvent where TEventArgs : EventArgs
    {
        private readonly object _subscribersLocker;
        private readonly Func<IEnumerable<EntityEventOccurrence<TEventArgs>>,
            IEnumerable<EntityEventOccurrence<TEventArgs>>> _eventFilter;
        /// <summary>
        /// Volatile so RaiseEvent and Subscribers see the latest delegate without taking
        /// _subscribersLocker, which only serializes += and -=.
        /// </summary>
        private volatile EventHandler<TEventArgs> _subscribers;

        private readonly object _postponedEventsLocker;
        private readonly List<EntityEventOccurrence<TEventArgs>> _postponedEvents;


        public EntityEvent(EntityEventManager eventManager, object sender,
            Func<IEnumerable<EntityEventOccurrence<TEventArgs>>,
                IEnumerable<EntityEventOccurrence<TEventArgs>>> eventFilter)
            : base(eventManager, sender)
        {
            if (eventFilter == null)
            {
                throw new ArgumentNullException("eventFilter");
            }

            _subscribersLocker = new object();
            _postponedEventsLocker = new object();
            _eventFilter = eventFilter;
            _postponedEvents = new List<EntityEventOccurrence<TEventArgs>>();
        }

        #region Subscription handling
        public EventHandler<TEventArgs> Subscribers
        {
            get { return _subscribers; }
        }

        public void AddSubscriber(EventHandler<TEventArgs> subscriber)
        {
            lock (_subscribersLocker)
            {
                _subscribers += subscriber;
            }
        }

        public void RemoveSubscriber(EventHandler<TEventArgs> subscriber)
        {
            lock (_subscribersLocker)
            {
                _subscribers -= subscriber;
            }
        }
        #endregion

        #region Event invocation handling

        public void RaiseEvent(TEventArgs args)
        {
            // With no subscribers, nothing is queued either, so an event raised during editing
            // before anyone subscribed is never delivered.
            Boolean subscribersExist = _subscribers != null;
            if (!subscribersExist)
            {
                return;
            }

            var newEventOccurrence = new EntityEventOccurrence<TEventArgs>(this, args);

            Boolean eventsAreDelayed;
            lock (_postponedEventsLocker)
            {
                // The suspension check and the enqueue happen under the same lock
                // DequeuePostponedEvents takes, so a flush sees either the whole enqueue or none
                // of it. Immediate delivery happens outside the lock.
                eventsAreDelayed = EventManager.AreEventsSuspended;
                if (eventsAreDelayed)
                {
                    newEventOccurrence.InvocationOrder = EventManager.AllocateInvocationOrderNumber();
                    _postponedEvents.Add(newEventOccurrence);
                }
            }
            if (!eventsAreDelayed)
            {
                newEventOccurrence.Invoke();
            }
        }

        public Boolean RemovePostponedEvents(TEventArgs args)
        {
            Boolean eventsFound;
            lock (_postponedEventsLocker)
            {
                // TEventArgs is only constrained to a class, so == here is reference equality.
                // Only occurrences raised with this very instance are removed, whatever equality
                // the argument type defines.
                eventsFound = _postponedEvents.RemoveAll(e => e.EventArgs == args) > 0;
            }
            return eventsFound;
        }
        #endregion

        public override EntityEventOccurrence[] DequeuePostponedEvents()
        {
            lock (_postponedEventsLocker)
            {
                EntityEventOccurrence<TEventArgs>[] eventOccurrencesArray =
                    _eventFilter(_postponedEvents).ToArray();
                _postponedEvents.Clear();

                return eventOccurrencesArray;
            }
        }
    }
}
