using System;

namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    /// <summary>
    /// Raw per-responder times for one case. Each time is nullable. An interval such as call
    /// receipt to arrive scene can be measured only when both times are set; for example, 10:02 to
    /// 10:09 is 7 minutes.
    /// </summary>
    public interface IResponseSummaryRawEntity
    {
        /// <summary>
        /// Gets the case Id.
        /// </summary>
        int CaseId { get; }

        /// <summary>
        /// Gets the incident Id.
        /// </summary>
        string IncidentId { get; }

        /// <summary>
        /// Gets the responder type.
        /// </summary>
        string ResponderType { get; }

        /// <summary>
        /// Gets the vehicle Id.
        /// </summary>
        string VehicleId { get; }

        /// <summary>
        /// Gets the responder number.
        /// </summary>
        int ResponderNumber { get; }

        /// <summary>
        /// Gets call receipt time.
        /// </summary>
        DateTime? CallReceipt { get; }

        /// <summary>
        /// Gets arrive scene time.
        /// </summary>
        DateTime? ArriveScene { get; }

        /// <summary>
        /// Gets vehicle dispatch time.
        /// </summary>
        DateTime? VehicleDispatch { get; }

        /// <summary>
        /// Gets depart scene time.
        /// </summary>
        DateTime? DepartScene { get; }

        /// <summary>
        /// Gets arrive destination time.
        /// </summary>
        DateTime? ArriveDestination { get; }
    }
}
