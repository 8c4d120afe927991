using System.Collections.Generic;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building Response to Scene Time Report.
    /// </summary>
    public interface IResponseSummaryReportData : ISummaryReportData
    {
        /// <summary>
        /// Gets the call receipt to arrive scene entities.
        /// </summary>
        IEnumerable<IResponseEntity> CallReceiptToArriveSceneEntities { get; }

        /// <summary>
        /// Gets the vehicle dispatch to arrive scene entities.
        /// </summary>
        IEnumerable<IResponseEntity> VehicleDispatchToArriveSceneEntities { get; }

        /// <summary>
        /// Gets the call receipt to arrive scene per incident entities.
        /// </summary>
        IEnumerable<IResponseEntityPerIncident> CallReceiptToArriveScenePerIncidentEntities { get; }

        /// <summary>
        /// Gets the vehicle dispatch to arrive scene per incident entities.
        /// </summary>
        IEnumerable<IResponseEntityPerIncident> VehicleDispatchToArriveScenePerIncidentEntities { get; }

        /// <summary>
        /// Gets call receipt to arrive scene incomplete records.
        /// </summary>
        /// <returns>Returns enumeration of objects that implement IIncompleteEntity.</returns>
        IEnumerable<IIncompleteEntity> GetCallReceiptToArriveSceneInComplete();

        /// <summary>
        /// Gets vehicle dispatch to arrive scene incomplete records.
        /// </summary>
        /// <returns>Returns enumeration of objects that implement IIncompleteEntity.</returns>
        IEnumerable<IIncompleteEntity> GetVehicleDispatchToArriveSceneInComplete();

        /// <summary>
        /// Gets response count.
        /// </summary>
        /// <returns>Returns the reponse count.</returns>
        int GetResponseCount();

        /// <summary>
        /// Settings for this report. They hold one goal for each interval family (call receipt and
        /// vehicle dispatch, each to arrive scene) and the storage type of the cases. The entity
        /// lists and incomplete lists above come in the same two families, so a new interval needs
        /// an entry in each of them.
        /// </summary>
        IResponseSummaryConfiguration Configuration { get; }
    }
}
