/*
 * Age statistic pair: a float average and an integer total, both read-only.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IPatientByAgeStatisticEntity
    {
        float Average { get; }

        int Total { get; }
    }
}
