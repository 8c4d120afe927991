/*
 * Incident and patient ids for one cardiac arrest case, plus a flag per arrest data point saying
 * whether that point is available.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICardiacArrestIncompleteCaseEntity {

        string IncidentId { get; }

        string PatientId { get; }

        bool ConfirmedArrestIsAvailable { get; }

        bool ResuscitationAttemptedIsAvailable { get; }

        bool CardiacEtiologyIsAvailable { get; }

        bool ArrestWitnessedIsAvailable { get; }

        bool InitialRhythmIsAvailable { get; }

        bool BystanderCPRIsAvailable { get; }

        bool ROSCIsAvailable { get; }
    }
}
