/*
 * Identifies a case by incident and patient id, flagging which start, end and outcome points are
 * available and which are valid.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICardiacSurvivalVsResponseTimeIncompleteCaseEntity {
        bool StartPointAvailable { get; }

        bool EndPointAvailable { get; }

        bool OutcomePointAvailable { get; }

        bool StartPointValid { get; }

        bool EndPointValid { get; }

        string IncidentId { get; }

        string PatientId { get; }
    }
}
