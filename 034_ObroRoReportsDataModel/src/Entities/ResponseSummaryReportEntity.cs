/*
 * Builds the display values for the response section of a report from one incident entity. The
 * incident date and time come from the incident's events, and location and incident-type strings
 * are copied. Four configured fields get a label and an inverted hidden flag. Whether transport
 * events are shown depends only on the repository session's storage type.
 */
using System;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.Extensions;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// Implementation of <see cref="IResponseSummaryReportEntity"/>.
    /// </summary>
    internal class ResponseSummaryReportEntity : IResponseSummaryReportEntity
    {
        internal ResponseSummaryReportEntity(IIncidentEntity incidentEntity)
        {
            // One lookup feeds both converters, so the date and time strings always describe the
            // same incident event.
            var dateTime = GetEventDateTime(incidentEntity, EventType.CS_INCIDENT);
            DateOfIncident = CSDateTimeToDateStringConverter.Convert(dateTime);
            TimeOfIncident = CSDateTimeToTimeStringConverter.Convert(dateTime);
            GeographicCode = incidentEntity.IncidentGeographicCode;
            LocationType = incidentEntity.IncidentLocationType;
            LocationName = incidentEntity.IncidentLocationName;
            IncidentType = incidentEntity.IncidentType;

            // LocationName is copied, but unlike the other location values it gets no label or
            // visibility flag below.
            LocationInsideFacility = incidentEntity.LocationInsideFacility;

            // Location type, location inside facility, incident type and geographic code each read
            // their predefined field definition. Visibility is the negation of IsHidden, so a
            // hidden field reports false.
            var locationType = incidentEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.IncidentLocationType);
            LocationTypeLabel = locationType.Label;
            IsLocationTypeVisible = !locationType.IsHidden;

            var locationInsideFacility = incidentEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.LocationInsideFacility);
            LocationInsideFacilityLabel = locationInsideFacility.Label;
            IsLocationInsideFacilityVisible = !locationInsideFacility.IsHidden;

            var incidentType = incidentEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.IncidentType);
            IncidentTypeLabel = incidentType.Label;
            IsIncidentTypeVisible = !incidentType.IsHidden;

            var geographicCode = incidentEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.IncidentGeographicCode);
            GeographicCodeLabel = geographicCode.Label;
            IsGeographicCodeVisible = !geographicCode.IsHidden;

            // Transport events are visible only when the storage type is ANON; any other storage
            // type hides them, and no field configuration overrides this.
            IsTransportEventsVisible = (incidentEntity.RepositorySession.StorageType == CaseStorageType.ANON);
        }

        /// <summary>
        /// Delegates to the GetEventDateTime extension on the incident's events. The nullable
        /// result is passed straight to the date and time converters.
        /// </summary>
        private static DateTime? GetEventDateTime(IIncidentEntity incidentEntity, EventType eventType)
        {
            return incidentEntity.IncidentEvents.GetEventDateTime(eventType);
        }

        #region IResponseSummaryReportEntity Members
        public string DateOfIncident { get; private set; }

        public string TimeOfIncident { get; private set; }

        public string GeographicCode { get; private set; }

        public string LocationType { get; private set; }

        public string LocationName { get; private set; }

        public string IncidentType { get; private set; }

        public string LocationTypeLabel { get; private set; }

        public bool IsLocationTypeVisible { get; private set; }

        public string LocationInsideFacility { get; private set; }

        public bool IsLocationInsideFacilityVisible { get; private set; }

        public string IncidentTypeLabel { get; private set; }

        public bool IsIncidentTypeVisible { get; private set; }

        public string LocationInsideFacilityLabel { get; private set; }

        public string GeographicCodeLabel { get; private set; }

        public bool IsGeographicCodeVisible { get; private set; }

        public bool IsTransportEventsVisible { get; private set; }
        #endregion
    }
}
