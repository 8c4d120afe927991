using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ReportsDataModel.ReportDataConfig.Abstract
{
    /// <summary>
    /// Goals for the two response interval families, as TimeSpan values. For example, an
    /// eight-minute goal is TimeSpan.FromMinutes(8).
    /// </summary>
    public interface IResponseSummaryConfiguration
    {
        /// <summary>
        /// Gets the call receipt to arrive scene goal.
        /// </summary>
        /// <value>
        /// The call receipt to arrive scene goal.
        /// </value>
        System.TimeSpan CallReceiptToArriveSceneGoal { get; }

        /// <summary>
        /// Gets the vehicle dispatch to arrive scene goal.
        /// </summary>
        /// <value>
        /// The vehicle dispatch to arrive scene goal.
        /// </value>
        System.TimeSpan VehicleDispatchToArriveSceneGoal { get; }

        /// <summary>
        /// Storage type of the cases this report covers.
        /// </summary>
        CaseStorageType StorageType { get; }
    }
}
