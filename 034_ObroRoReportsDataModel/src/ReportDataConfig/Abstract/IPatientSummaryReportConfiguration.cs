/*
 * Three switches choosing which distributions, by age, race and gender, a patients summary shows.
 */
namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{
    public interface IPatientSummaryReportConfiguration
    {
        bool AgeStatisticsVisible { get; }

        bool RaceStatisticsVisible { get; }

        bool GenderStatisticsVisible { get; }
    }
}
