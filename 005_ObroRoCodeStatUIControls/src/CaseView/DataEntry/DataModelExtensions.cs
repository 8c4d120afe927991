using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry
{
    using System;
    using System.Linq;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    /// These helpers treat the first event of a given type as the one that carries its time.
    /// </summary>
    internal static class DataModelExtensions
    {
        /// <summary>
        /// Gets the event date time.
        /// </summary>
        /// <param name="caseEvents">The case events.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <returns>event date time</returns>
        public static DateTime? GetEventDateTime(
            this ICaseEventList caseEvents,
            EventType eventType)
        {
            // Other events of the same type are ignored. Only the first one's AdjustedTime is
            // returned, or null when none exists.
            var firstMatching = caseEvents
                .FirstOrDefault(e => e.Type == eventType);

            if (firstMatching == null)
            {
                return null;
            }
            return firstMatching.AdjustedTime;
        }
        /// <summary>
        /// Sets the event date time.
        /// </summary>
        /// <param name="caseEvents">The case events.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="value">The value.</param>
        public static void SetEventDateTime(
            this ICaseEventList caseEvents,
            EventType eventType,
            DateTime value)
        {
            // Lookup, creation and assignment form one edit. The editing scope is disposed even if
            // an exception occurs.
            using (caseEvents.ParentCase.EntityTreeManager.StartEditing())
            {
                // A missing event is created, so after this call the type always has at least one
                // event.
                var firstMatching =
                    caseEvents.FirstOrDefault(e => e.Type == eventType) ??
                    caseEvents.CreateNew(eventType);

                firstMatching.AdjustedTime = value;
            }
        }
        /// <summary>
        /// Deletes the event date time.
        /// </summary>
        /// <param name="caseEvents">The case events.</param>
        /// <param name="eventType">Type of the event.</param>
        public static void DeleteEventDateTime(
            this ICaseEventList caseEvents,
            EventType eventType)
        {
            // Every event of the type is handled, not only the first. An event is removed only
            // when it carries no values.
            foreach (ICaseEventEntity firstMatching in caseEvents.SelectByType(eventType))
            {
                if (firstMatching.Values.Count == 0)
                {
                    caseEvents.Delete(firstMatching);
                }
                else
                {
                    // We've got data associated with this event so don't delete
                    // it, if it is a checkbox that's been unchecked then when data
                    // is associated with it later the modified date on the property
                    // will be less than that on the parent object so it won't be 
                    // sortable by date before it is created, we don't want that so
                    // just reset the device time
                    firstMatching.DeviceTime = null;
                }
            }
        }



        

        /// <summary>
        /// Gets the event date time.
        /// </summary>
        /// <param name="incidentEvents">The incident events.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <returns>event date time</returns>
        public static DateTime? GetEventDateTime(
            this IIncidentEventList incidentEvents,
            EventType eventType)
        {
            // This reads across all responders: the first event of the type wins regardless of
            // responder number.
            var firstMatching = incidentEvents
                .FirstOrDefault(e => e.Type == eventType);

            if (firstMatching == null)
            {
                return null;
            }
            return firstMatching.DateTime;
        }

        /// <summary>
        /// Sets the event date time.
        /// </summary>
        /// <param name="incidentEvents">The incident events.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="value">The value.</param>
        /// <param name="responderNumber">The responder number.</param>
        public static void SetEventDateTime(
            this IIncidentEventList incidentEvents,
            EventType eventType,
            DateTime value,
            ResponderNumber responderNumber)
        {
            // Unlike the read above, the lookup is limited to this responder, so each responder
            // keeps its own event of the type.
            var firstMatching = incidentEvents
                .SelectByResponderNumber(responderNumber)
                .FirstOrDefault(e => e.Type == eventType);

            using (incidentEvents.ParentIncident.EntityTreeManager.StartEditing())
            {
                if (firstMatching == null)
                {
                    firstMatching = incidentEvents.CreateNew(eventType);
                    // Stamping the responder means later lookups for this responder find the new
                    // event instead of creating another.
                    firstMatching.ResponderNumber = responderNumber;
                }

                firstMatching.DateTime = value;
            }
        }

        /// <summary>
        /// Deletes the all events of specified type.
        /// </summary>
        /// <param name="incidentEvents">The incident events.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="responderNumber">The responder number.</param>
        public static void DeleteAllEventsOfSpecifiedType(
            this IIncidentEventList incidentEvents,
            EventType eventType,
            ResponderNumber responderNumber)
        {
            // Only this responder's events of the type are removed; other responders' events stay.
            foreach (IIncidentEventEntity eventEntity in incidentEvents.SelectByResponderNumber(responderNumber).SelectByType(eventType))
            {
                incidentEvents.Delete(eventEntity);
            }
        }
    }
}
