/*
 * Declares a COM-visible summary of a case: patient names, user-entered ids, device, status and
 * flags flattened into get-only members. It derives from IEntity rather than IWritableEntity, so
 * nothing here can be changed, and the case is identified by a plain int CasePersistentId.
 */
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {

    [Guid("C6E1D1BF-4DEF-4BD1-823D-1C5C1DF991E6")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaseSummaryEntity : IEntity {

        int CasePersistentId { get; }

        string PatientLastName { get; }

        string PatientFirstName { get; }

        string PatientMiddleName { get; }

        string UserEnteredPatientId { get; }

        string UserEnteredIncidentId { get; }

        ComNullableDateTime AdjustedStartTime { get; }

        DeviceModel DeviceModel { get; }

        string DeviceModelString { get; }

        string DeviceId { get; }

        bool HasAttachments { get; }

        bool HasAudio { get; }

        bool IsCPR { get; }

        CaseStatus Status { get; }

        bool NeedsAssistance { get; }

        string StatusString { get; }

        string Notes { get; }

        bool HasCPRReport { get; }

        /// <summary>
        /// A nullable int, so it can be empty when no locking user id is present.
        /// </summary>
        ComNullableInt LockingUserId { get; }

    }

}
