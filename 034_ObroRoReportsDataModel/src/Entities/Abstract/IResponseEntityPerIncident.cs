/*
 * Response time for one responder on one incident: date, type, vehicle, actual interval and
 * difference, each nullable time with a string counterpart.
 */
using System;

namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IResponseEntityPerIncident
    {
        string IncidentId { get; }

        DateTime? IncidentDate { get; }

        string IncidentDateString { get; }

        string ResponderType { get; }

        string VehicleId { get; }

        TimeSpan? ActualResponse { get; }

        TimeSpan? Difference { get; }

        string DifferenceString { get; }

        string ActualResponseString { get; }
    }
}
