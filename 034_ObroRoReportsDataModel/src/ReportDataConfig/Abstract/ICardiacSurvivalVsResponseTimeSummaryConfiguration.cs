using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Enumerations;

namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{

    /// <summary>
    /// This interface encapsulates Cardiac Survival vs Response Time report configuration.
    /// </summary>
    public interface ICardiacSurvivalVsResponseTimeSummaryConfiguration
    {
        /// <summary>
        /// Gets the start point.
        /// </summary>
        ResponseTimePoint StartPoint { get; }

        /// <summary>
        /// Gets the end point.
        /// </summary>
        ResponseTimePoint EndPoint { get; }

        /// <summary>
        /// Gets the surived to.
        /// </summary>
        SurvivedTo SurivedTo { get; }

        /// <summary>
        /// Storage type of the cases in this report. The response summary settings carry the same
        /// kind of value.
        /// </summary>
        CaseStorageType StorageType { get; }
    }
}
