using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry
{
    /// <summary>
    /// Container for extension methods that converts time to datetime and make different
    /// combinations between date and time components.
    /// </summary>
    internal static class DateTimeHelper
    {
        /// <summary>
        /// Converts a time-stamp into datetime by using the start time of the parent case
        /// </summary>
        internal static DateTime? ConvertTimeToDateTime(ICaseEntity parentCase, DateTime? eventTime)
        {
            // The case start supplies the date, because the event value carries only a time of
            // day.
            ComNullableDateTime parentStartTime = parentCase.GetAdjustedStartTime();
            // If there is no event time or no case start, the input is returned unchanged,
            // including any date it already held.
            if (eventTime == null || !parentStartTime.HasValue)
                return eventTime;

            // Only hour, minute and second are kept and milliseconds are dropped. Example: case
            // start day D 23:50, event 00:10 gives D 00:10.
            var result = new DateTime(parentStartTime.Value.Year, parentStartTime.Value.Month, parentStartTime.Value.Day, eventTime.Value.Hour, eventTime.Value.Minute, eventTime.Value.Second);

            // since the time-stamp component does not contain any date-stamp, we have to handle
            // the situation where the result is prior to the cases start time. In this case we add
            // one day to get the correct timestamp. This happens if a case starts prior to midnight but
            // the event occurs after midnight.
            if (result < parentStartTime.Value)
                return result.AddDays(1);

            // The result stays on the start day whenever it is at or after the start. Events are
            // therefore assumed to fall within 24 hours after the case start.
            return result;
        }

        /// <summary>
        /// Combines a date-value with a time-value to one datetime object
        /// </summary>
        /// <param name="date">The date to combine. Only domponents year, month and day will be used</param>
        /// <param name="time">The time to combine. Only domponents hour, minute and second will be used</param>
        private static DateTime CombineDateAndTime(DateTime date, DateTime time)
        {
            // Unlike ConvertTimeToDateTime, milliseconds are kept and no shift against the case
            // start is made.
            return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
        }

        /// <summary>
        /// Action an event with datetime-part that should be inserted into an incident
        /// </summary>
        /// <param name="dateTime">The value to set on the event. If null, all events of the given type
        /// are deleted from the case</param>
        /// <param name="incidentEventList">The incident to store the event on</param>
        /// <param name="eventType">Which type of event to insert into the incident</param>
        /// <param name="responderNumber">The responder-number to store the event for</param>
        internal static void SetDateTime(DateTime? dateTime, IIncidentEventList incidentEventList, EventType eventType, ResponderNumber responderNumber)
        {
            // Deletion is limited to the given responder number.
            if (dateTime == null)
                incidentEventList.DeleteAllEventsOfSpecifiedType(eventType, responderNumber);
            else
                incidentEventList.SetEventDateTime(eventType, dateTime.Value, responderNumber);
        }

        /// <summary>
        /// Action an event with date- and time-part that should be inserted into an incident
        /// </summary>
        /// <param name="date">The date part of the value to set on the event. If null, all events of the
        /// given type are deleted from the case</param>
        /// <param name="time">The time part of the value to set on the event. If null, all events of the
        /// given type are deleted from the case</param>
        /// <param name="incidentEventList">The incident to store the event on</param>
        /// <param name="eventType">Which type of event to insert into the incident</param>
        /// <param name="responderNumber">The responder-number to store the event for</param>
        internal static void SetDateTime(DateTime? date, DateTime? time, IIncidentEventList incidentEventList, EventType eventType, ResponderNumber responderNumber)
        {
            // Both parts null clears the event. Exactly one null leaves the stored event
            // untouched.
            if (date == null || time == null)
            {
                // A half-entered value is neither stored nor used to delete, so the previous event
                // value remains.
                if (date != null || time != null)
                {
                    // May happen if fields are controlled with error validations. Normally not possible
                    return; // Do nothing
                }
                incidentEventList.DeleteAllEventsOfSpecifiedType(eventType, responderNumber);
            }
            else
            {
                DateTime dateTime = CombineDateAndTime(date.Value, time.Value);
                incidentEventList.SetEventDateTime(eventType, dateTime, responderNumber);
            }
        }

        /// <summary>
        /// Stores an event with datetime-part or deletes the event from a case
        /// </summary>
        /// <param name="dateTime">The value to set on the event. If null, all events of the given type
        /// are deleted from the case</param>
        /// <param name="caseEventList">The case to store the event on</param>
        /// <param name="eventType">Which type of event to insert into the case</param>
        internal static void SetDateTime(this DateTime? dateTime, ICaseEventList caseEventList, EventType eventType)
        {
            // Case-level overload: there is no responder, and DeleteEventDateTime is used instead
            // of deleting all events of the type.
            if (dateTime == null)
                caseEventList.DeleteEventDateTime(eventType);
            else
                caseEventList.SetEventDateTime(eventType, dateTime.Value);
        }

        /// <summary>
        /// Stores an event with datetime-part or deletes the event from a case
        /// </summary>
        /// <param name="date">The date part of the value to set on the event. If null, all events of the given type
        /// are deleted from the case</param>
        /// <param name="time">The time part of the value to set on the event. If null, all events of the given type
        /// are deleted from the case</param>
        /// <param name="caseEventList">The case to store the event on</param>
        /// <param name="eventType">Which type of event to insert into the incident</param>
        internal static void SetDateTime(DateTime? date, DateTime? time, ICaseEventList caseEventList, EventType eventType)
        {
            if (date == null || time == null)
            {
                // Same rule as the incident overload: one missing part changes nothing.
                if (date != null || time != null)
                {
                    // May happen if fields are controlled with error validations. Normally not possible
                    return; // Do nothing
                }
                caseEventList.DeleteEventDateTime(eventType);
            }
            else
            {
                DateTime dateTime = CombineDateAndTime(date.Value, time.Value);
                caseEventList.SetEventDateTime(eventType, dateTime);
            }
        }
    }
}
