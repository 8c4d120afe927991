/*
 * Builds a COM-visible, read-only case summary from one database row. The constructor reads
 * columns by name. Nullable text columns become empty strings, a missing device model becomes
 * None, and a missing start time or locking user becomes a null COM wrapper. The localized status
 * and device model strings are computed once from the values just read, so later localization
 * changes do not reach an existing summary.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComDefaultInterface(typeof(ICaseSummaryEntity))]
    [ProgId("RS10v1CsDataModel.CaseSummaryEntity")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("E7A503B3-8756-44DA-BD02-01A63957EAE2")]
    public class CaseSummaryEntity : Entity, ICaseSummaryEntity
    {
        public CaseSummaryEntity(IRepositorySession repositorySession, IDataRecord dataRecord) : base(repositorySession)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // Direct casts here and for the boolean columns unbox the column value. Each such
            // column must be non-null and hold exactly that type, or an InvalidCastException is
            // thrown.
            CasePersistentId = (int)dataRecord["CaseID"];
            PatientLastName = dataRecord["PatientLastName"].GetNullableDataField(string.Empty);
            PatientFirstName = dataRecord["PatientFirstName"].GetNullableDataField(string.Empty);
            PatientMiddleName = dataRecord["PatientMiddleName"].GetNullableDataField(string.Empty);
            UserEnteredPatientId = dataRecord["UserEnteredPatientID"].GetNullableDataField(string.Empty);
            UserEnteredIncidentId = dataRecord["UserEnteredIncidentID"].GetNullableDataField(string.Empty);
            // The column must hold a value of CaseStatus's underlying type for this unboxing cast
            // to succeed.
            Status = (CaseStatus)dataRecord["CaseStatusID"];
            NeedsAssistance = (bool)dataRecord["NeedsAssistance"];
            // Must follow the assignments of Status and NeedsAssistance, since the text combines
            // both.
            StatusString = Status.ToLocalizedString(NeedsAssistance);
            DeviceModel = dataRecord["DeviceModelID"].GetNullableDataField(global::ObroRo.CodeStatDataModel.Entities.Enumerations.DeviceModel.None);
            // Must follow the DeviceModel assignment; false is passed as the helper's second
            // argument.
            DeviceModelString = DeviceModelHelper.ToLocalizedString(DeviceModel, false);
            DeviceId = dataRecord["DeviceID"].GetNullableDataField(string.Empty);
            HasAttachments = (bool) dataRecord["HasAttachments"];
            IsCPR = (bool) dataRecord["IsCPR"];
            HasAudio = (bool) dataRecord["HasAudio"];
            Notes = dataRecord["Notes"].GetNullableDataField(string.Empty);

            // The row's CaseStartTime column feeds AdjustedStartTime; a database null becomes a
            // null ComNullableDateTime.
            AdjustedStartTime = (ComNullableDateTime)dataRecord["CaseStartTime"].GetNullableDataField<DateTime?>(null);
            HasCPRReport = (bool) dataRecord["HasCPRReport"];
            // A null LockingUserID becomes a null ComNullableInt.
            LockingUserId = (ComNullableInt) dataRecord["LockingUserID"].GetNullableDataField<int?>(null);
        }

        public int CasePersistentId { get; private set; }

        public string PatientLastName { get; private set; }

        public string PatientFirstName { get; private set; }

        public string PatientMiddleName { get; private set; }

        public string UserEnteredPatientId { get; private set; }

        public string UserEnteredIncidentId { get; private set; }

        public ComNullableDateTime AdjustedStartTime { get; private set; }

        public DeviceModel DeviceModel { get; private set; }

        public string DeviceModelString { get; private set; }

        public string DeviceId { get; private set; }

        public bool HasAttachments { get; private set; }

        public bool HasAudio { get; private set; }

        public bool IsCPR { get; private set; }

        public CaseStatus Status { get; private set; }

        public bool NeedsAssistance { get; private set; }

        public string StatusString { get; private set; }

        public string Notes { get; private set; }

        public bool HasCPRReport { get; private set; }

        public ComNullableInt LockingUserId { get; private set; }
    }
}
