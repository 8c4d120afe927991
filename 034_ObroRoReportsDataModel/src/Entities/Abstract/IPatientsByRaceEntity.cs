/*
 * Patient count for one race; unlike age and gender entries, not comparable.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IPatientsByRaceEntity
    {
        string Race { get; }

        int PatientCount { get; }
    }
}
