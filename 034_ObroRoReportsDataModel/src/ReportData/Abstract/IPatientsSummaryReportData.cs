using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building Patients Summary report.
    /// </summary>
    public interface IPatientsSummaryReportData : ISummaryReportData
    {
        /// <summary>
        /// Gets the patients by age distribution.
        /// </summary>
        IEnumerable<IPatientsByAgeEntity> PatientsByAgeDistribution { get; }

        /// <summary>
        /// Gets the patients by race distribution.
        /// </summary>
        IEnumerable<IPatientsByRaceEntity> PatientsByRaceDistribution { get; }

        /// <summary>
        /// Gets the patients by gender distribution.
        /// </summary>
        IEnumerable<IPatientsByGenderEntity> PatientsByGenderDistribution { get; }

        /// <summary>
        /// Gets the report configuration.
        /// </summary>
        IPatientSummaryReportConfiguration ReportConfiguration { get; }

        /// <summary>
        /// Gets the age statistic.
        /// </summary>
        IPatientByAgeStatisticEntity AgeStatistic { get; }
    }
}
