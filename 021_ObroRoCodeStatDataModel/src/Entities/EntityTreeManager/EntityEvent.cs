using System;
using System.Collections.Generic;

namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
    /// <summary>
    /// Represents entity manager event.
    /// </summary>
    public abstract class EntityEvent
    {
        #region Fields

        /// <summary>
        /// Both are set once in the constructor and are never null afterwards.
        /// </summary>
        private readonly EntityEventManager _eventManager;
        private readonly object _sender;

        #endregion

        #region Constructors and Destructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityEvent"/> class.
        /// </summary>
        /// <param name="eventManager">The event manager.</param>
        /// <param name="sender">The sender.</param>
        protected EntityEvent(EntityEventManager eventManager, object sender)
        {
            // Both arguments are checked before any field is assigned.
            if (eventManager == null)
            {
                throw new ArgumentNullException("eventManager");
            }
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }

            _eventManager = eventManager;
            _sender = sender;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets event manager.
        /// </summary>
        /// <value>
        /// The event manager.
        /// </value>
        public EntityEventManager EventManager
        {
            get
            {
                return _eventManager;
            }
        }

        /// <summary>
        /// Gets sender.
        /// </summary>
        /// <value>
        /// The sender.
        /// </value>
        public object Sender
        {
            get
            {
                return _sender;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Dequeues the list of former sub-events dispatched while this event was being processed.
        /// </summary>
        /// <returns>List of the processed sub-events of this event.</returns>
        public abstract EntityEventOccurrence[] DequeuePostponedEvents();

        #endregion
    }
}
