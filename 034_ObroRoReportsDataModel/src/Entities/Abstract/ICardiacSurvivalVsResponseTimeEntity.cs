/*
 * Counts of survived and total cases for one numbered interval.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract{
    public interface ICardiacSurvivalVsResponseTimeEntity{
        int IntervalNumber { get; }

        int SurvivedCount { get; }

        int CaseCount { get; }
        }
}
