using System;
using System.Linq;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Extensions;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Transport Response Entity Class
    /// </summary>
    internal class TransportResponseEntity : ITransportResponseEntity
    {
        /// <summary>
        /// Initializes the Transport Response Entity
        /// </summary>
        /// <param name="incidentEntity">Incident Entity containing transport response information</param>
        public TransportResponseEntity(IIncidentEntity incidentEntity)
        {
            // Vehicle and depart time both come from the first TRANSPORT_RESPONSE event.
            // Destination and arrival time come from the first TRANSPORT_RESPONSE_DESTINATION
            // event. A missing event gives an empty value and a null time.
            TransportVehicle = GetEventValue(incidentEntity.ParentCase, EventType.TRANSPORT_RESPONSE, EventValue.TRANSPORT_VEHICLE);
            Destination = GetEventValue(incidentEntity.ParentCase, EventType.TRANSPORT_RESPONSE_DESTINATION, EventValue.TRANSPORT_RESPONSE_DESTINATION);
            var departSceneTime = GetEventDateTime(incidentEntity.ParentCase, EventType.TRANSPORT_RESPONSE);
            // When the event is absent, the time is null and the converter receives that null as
            // is.
            DepartSceneTime = CSDateTimeToTimeStringConverter.Convert(departSceneTime);
            var arriveDestinationTime = GetEventDateTime(incidentEntity.ParentCase, EventType.TRANSPORT_RESPONSE_DESTINATION);
            ArriveDestinationTime = CSDateTimeToTimeStringConverter.Convert(arriveDestinationTime);

            // Label and visibility come from the configured destination picker field, not from an
            // event, so they are set even when no destination event exists.
            IPredefinedFieldDefinitionEntity definition = incidentEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.Destination);
            DestinationLabel = definition.Label;
            IsDestinationVisible = !definition.IsHidden;
        }
        #region Helpers
        /// <summary>
        /// Gets the first instance of the given event type and extracts its event date time into a <see cref="DateTime"/>
        /// </summary>
        /// <param name="caseEntity">The case containing the event list</param>
        /// <param name="eventType">The event type to look for in the event list</param>
        /// <returns>The <see cref="DateTime"/> from the requested event type, or a null <see cref="DateTime"/> if not found</returns>
        private static DateTime? GetEventDateTime(ICaseEntity caseEntity, EventType eventType)
        {
            // The GetEventDateTime overload used depends on the static type of Events. The
            // case-list overload returns AdjustedTime.
            return caseEntity.Events.GetEventDateTime(eventType);
        }

        /// <summary>
        /// Gets the first instance type of the given event type and extracts its event value into a string
        /// </summary>
        /// <param name="caseEntity">The case containing the event list</param>
        /// <param name="eventType">The event type to look for in the event list</param>
        /// <param name="eventValue">The event value to look for in the requested event type</param>
        /// <returns>The string containing the event value, or an empty string if not found</returns>
        private static string GetEventValue(ICaseEntity caseEntity, EventType eventType, EventValue eventValue)
        {
            // Only the first event of the type is read; later events of the same type are ignored.
            var transportResponseEvent = caseEntity.Events.FirstOrDefault(e => e.Type == eventType);
            var response = string.Empty;
            if (transportResponseEvent != null)
            {
                response = transportResponseEvent.GetStringEventValueOrDefault(eventValue, string.Empty);
            }
            return response;
        }
        #endregion
        #region ITransportResponseEntity Implements
        /// <summary>
        /// The transport vehicle found in the Transport Response event
        /// </summary>
        public string TransportVehicle { get; private set; }

        /// <summary>
        /// The departure time found in the Transport Response event
        /// </summary>
        public string DepartSceneTime { get; private set; }

        /// <summary>
        /// The destination found in the Transport response event
        /// </summary>
        public string Destination { get; private set; }

        /// <summary>
        /// Gets the destination label.
        /// </summary>
        public string DestinationLabel { get; private set; }

        /// <summary>
        /// Gets the visibility if the destination field
        /// </summary>
        public bool IsDestinationVisible { get; private set; }

        /// <summary>
        /// The Arrive destination time found in the Transport Response event
        /// </summary>
        public string ArriveDestinationTime { get; private set;}        
        #endregion
    }
}
