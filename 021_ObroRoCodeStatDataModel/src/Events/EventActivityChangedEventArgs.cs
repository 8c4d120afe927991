namespace ObroRo.CodeStatDataModel.Events
{
    using System;
    using System.Collections.Generic;
    using ObroRo.CodeStatDataModel.Entities.Abstract;

    /// <summary>
    /// The generic event class to notify subscribers that that events have been changed the activity state.
    /// </summary>
    public class EventActivityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a collection of events.
        /// </summary>
        public IEnumerable<ICaseEventEntity> AffectedEvents { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventActivityChangedEventArgs"/> class.
        /// </summary>
        /// <param name="affectedEvents">A collection of events.</param>
        public EventActivityChangedEventArgs(IEnumerable<ICaseEventEntity> affectedEvents)
        {
            // Null is rejected, so handlers can enumerate AffectedEvents without a null check. An
            // empty sequence is accepted.
            if (affectedEvents == null)
            {
                throw new ArgumentNullException("affectedEvents");
            }

            // The sequence is stored as given, not copied, so handlers see whatever it yields when
            // they enumerate it.
            this.AffectedEvents = affectedEvents;
        }
    }
}
