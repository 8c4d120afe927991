/*
 * Turns one database row into a flat, display-ready row of a case list report, reading each column
 * by name in the constructor. Nullable text columns fall back to empty strings, the start time
 * becomes a formatted string, and device model and case status ids become localized text.
 */
using System;
using System.Data;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Resources;
using ObroRo.Common.Presentation.Converters;

namespace ObroRo.ReportsDataModel.Entities
{
    // Implementation of <see cref="ICaseListReportEntity"/>.
    public class CaseListReportEntity : ICaseListReportEntity
    {
        public CaseListReportEntity(IDataRecord dataRecord)
        {
            // PatientName and Notes fall back to an empty string when missing. PatientId,
            // IncidentId and DeviceId use "as string", so a DBNull or non-string value becomes
            // null instead of throwing.
            PatientName = DataFieldHelper.GetNullableDataField(dataRecord["PatientName"], string.Empty);
            PatientId = dataRecord["PatientId"] as string;
            IncidentId = dataRecord["IncidentId"] as string;

            // A missing CaseStart defaults to new DateTime(), and the next line treats that value
            // as "no start" and shows an empty string. A stored start equal to that default would
            // also show blank.
            CaseStartTime = DataFieldHelper.GetNullableDataField(dataRecord["CaseStart"], new DateTime());
            CaseStartTimeString = (CaseStartTime == new DateTime()) ? string.Empty : DateTimeToStringConverter.Convert(CaseStartTime);
            DeviceId = dataRecord["DeviceId"] as string;

            // These are direct casts, so DeviceModelId, CaseStatusId and NeedsAssistance must hold
            // non-null values of the matching types or construction throws. The status text
            // depends on both the status and the NeedsAssistance flag.
            DeviceType = DeviceModelHelper.ToLocalizedString((DeviceModel)dataRecord["DeviceModelId"], false);
            Status = ((CaseStatus)dataRecord["CaseStatusId"]).ToLocalizedString((bool)dataRecord["NeedsAssistance"]);
            Notes = DataFieldHelper.GetNullableDataField(dataRecord["Notes"], string.Empty);
        }

        #region ICaseListReportEntity Members

        public string PatientName { get; private set; }

        public string PatientId { get; private set; }

        public string IncidentId { get; private set; }

        public DateTime CaseStartTime { get; private set; }

        public string CaseStartTimeString { get; private set; }

        public string DeviceType { get; private set; }

        public string DeviceId { get; private set; }

        public string Status { get; private set; }

        public string Notes { get; private set; }

        #endregion
    }
}
