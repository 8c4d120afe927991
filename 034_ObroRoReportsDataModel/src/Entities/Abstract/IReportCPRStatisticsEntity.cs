using System;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    /// <summary>
    /// One case row of the CPR Summary report, pairing the case's identity with its CPR statistics.
    /// </summary>
    public interface IReportCPRStatisticsEntity
    {
        /// <summary>
        /// Gets the Id.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the incident Id.
        /// </summary>
        string IncidentId { get; }

        /// <summary>
        /// Gets the case start.
        /// </summary>
        DateTime? CaseStart { get; }

        /// <summary>
        /// Printed form of CaseStart, which may be null.
        /// </summary>
        string CaseStartString { get; }

        /// <summary>
        /// Gets the device model.
        /// </summary>
        DeviceModel DeviceModel { get; }

        string DeviceModelString { get; }

        /// <summary>
        /// Gets a value indicating whether CPR is edited (not VF)
        /// </summary>
        bool IsCPREdited { get; }

        /// <summary>
        /// Printed form of IsCPREdited.
        /// </summary>
        string IsCPREditedString { get; }

        /// <summary>
        /// Gets the statistics.
        /// </summary>
        ICPRStatisticsEntity Statistics { get; }
    }
}
