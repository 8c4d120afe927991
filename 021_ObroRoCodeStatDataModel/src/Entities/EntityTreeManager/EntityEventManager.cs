/*
 * Coordinates entity events for one tree manager. While editing is in progress, events created by
 * RegisterEvent queue their occurrences instead of delivering them, and each occurrence is stamped
 * with a number from a shared counter. When editing ends, every registered event's queue is
 * drained through that event's filter, and the surviving occurrences are invoked in ascending
 * stamp order, so delivery follows the order in which they were raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    public class EntityEventManager
    {
        private readonly IEntityTreeManager _entityTreeManager;

        private readonly Object _locker;
        private readonly List<EntityEvent> _events;

        private Int32 _lastEventInvocationOrder;



        public EntityEventManager(IEntityTreeManager entityTreeManager)
        {
            if (entityTreeManager == null)
            {
                throw new ArgumentNullException("entityTreeManager");
            }
            _entityTreeManager = entityTreeManager;

            _locker = new Object();
            _events = new List<EntityEvent>();

            _entityTreeManager.IsEditingInProgressChanging += EntityTreeManager_OnIsEditingInProgressChanging;
            _entityTreeManager.IsEditingInProgressChanged += EntityTreeManager_OnIsEditingInProgressChanged;
        }

        #region Temporarily deactivating events ("IsEditingInProgress" handling)
        private void EntityTreeManager_OnIsEditingInProgressChanging(
            Object sender, PropertyChangingNonCancelableEventArgs<Boolean> args)
        {
            // The counter restarts at zero only when editing switches on, so the first postponed
            // occurrence of each editing session gets number 1.
            if (args.NewValue != args.OldValue && args.NewValue)
            {
                Interlocked.Exchange(ref _lastEventInvocationOrder, 0);
            }
        }

        private void EntityTreeManager_OnIsEditingInProgressChanged(
            Object sender, PropertyChangedEventArgs<Boolean> args)
        {
            // Only the true-to-false transition flushes; unchanged values and the start of editing
            // return here.
            if (args.NewValue == args.OldValue || args.NewValue)
            {
                return;
            }

            EntityEventOccurrence[] sortedPostponedEvents;
            lock (_locker)
            {
                // Queues are collected under _locker and invoked only after it is released. For
                // example, stamps 3, 1 and 2 coming from different events run as 1, 2, 3.
                sortedPostponedEvents = _events
                    .SelectMany(x => x.DequeuePostponedEvents())
                    .ToArray();
            }
            foreach (
                EntityEventOccurrence postponedEvent in
                    sortedPostponedEvents.OrderBy(x => x.InvocationOrder)
                )
            {
                postponedEvent.Invoke();
            }
        }

        public Dispatcher Dispatcher
        {
            get { return _entityTreeManager.RepositorySession.SessionDispatcher; }
        }

        public Boolean AreEventsSuspended
        {
            get { return _entityTreeManager.IsEditingInProgress; }
        }

        public Int32 AllocateInvocationOrderNumber()
        {
            // Interlocked.Increment returns the new value, so numbers are unique across threads
            // and start at 1 after a reset.
            return Interlocked.Increment(ref _lastEventInvocationOrder);
        }
        #endregion


        public EntityEvent<TEventArgs> RegisterEvent<TEventArgs>(
            Object sender, Func<IEnumerable<EntityEventOccurrence<TEventArgs>>,
            IEnumerable<EntityEventOccurrence<TEventArgs>>> eventFilter) where TEventArgs : EventArgs
        {
            var newEvent = new EntityEvent<TEventArgs>(this, sender, eventFilter);

            lock (_locker)
            {
                // Registered events stay in _events so the end-of-editing flush reaches their
                // queues.
                _events.Add(newEvent);
            }

            return newEvent;
        }
    }
}
