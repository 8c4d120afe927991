/*
 * Incident and patient ids for one myocardial case, with flags for which data points are available
 * and whether efforts ceased applies.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICardiacMyocardIncompleteEntity {

        string IncidentId { get; }

        string PatientId { get; }

        bool IsSTElevationAvailable { get;  }

        bool IsConfirmedMIAvailable { get;  }

        bool IsAdmitedAvailable  { get; }

        bool IsEffortsCeasedAvailable { get; }

        bool IsEffortsCeasedApplicable { get;  }

        bool IsInterventionAvailable { get; }
    }
}
