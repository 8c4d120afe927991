/*
 * Event data for a change in an event entity's CPR meaning, holding the entity together with its
 * old and new meanings.
 */
using System;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStatDataModel.Events
{
    public class EventCPRMeaningChangedEventArgs : EventArgs
    {
        public ICaseEventEntity EventEntity { get; private set; }
        public EventCPRMeaning OldMeaning { get; private set; }
        public EventCPRMeaning NewMeaning { get; private set; }

        /// <summary>
        /// The values are stored as given and cannot be set again after construction, because the
        /// setters are private.
        /// </summary>
        public EventCPRMeaningChangedEventArgs(ICaseEventEntity eventEntity, EventCPRMeaning oldMeaning, EventCPRMeaning newMeaning)
        {
            EventEntity = eventEntity;
            OldMeaning = oldMeaning;
            NewMeaning = newMeaning;
        }
    }
}
