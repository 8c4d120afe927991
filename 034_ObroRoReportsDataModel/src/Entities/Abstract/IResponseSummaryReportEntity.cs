namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    /// <summary>
    /// Response section of the Case Summary report. Date and time of the incident arrive as text.
    /// </summary>
    public interface IResponseSummaryReportEntity
    {
        /// <summary>
        /// Gets the date of incident.
        /// </summary>
        string DateOfIncident { get; }

        /// <summary>
        /// Gets the time of incident.
        /// </summary>
        string TimeOfIncident { get; }

        /// <summary>
        /// Gets the geographic code.
        /// </summary>
        string GeographicCode { get; }

        /// <summary>
        /// Caption and visibility flag that go with GeographicCode. The same value, caption and
        /// flag set repeats for the optional fields below.
        /// </summary>
        string GeographicCodeLabel { get; }

        bool IsGeographicCodeVisible { get; }

        /// <summary>
        /// Gets the location name.
        /// </summary>
        string LocationName { get; }

        /// <summary>
        /// Gets the location type.
        /// </summary>
        string LocationType { get; }

        string LocationTypeLabel { get; }

        bool IsLocationTypeVisible { get; }

        /// <summary>
        /// Gets the location inside facility.
        /// </summary>
        string LocationInsideFacility { get; }

        string LocationInsideFacilityLabel { get; }

        bool IsLocationInsideFacilityVisible { get; }

        /// <summary>
        /// Gets the incident type.
        /// </summary>
        string IncidentType { get; }

        string IncidentTypeLabel { get; }

        bool IsIncidentTypeVisible { get; }

        /// <summary>
        /// Applies to the transport section as a whole rather than to one field, so it has no value
        /// or caption.
        /// </summary>
        bool IsTransportEventsVisible { get; }
    }
}
