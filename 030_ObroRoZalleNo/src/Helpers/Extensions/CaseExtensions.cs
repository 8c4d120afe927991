/*
 * Lookup helpers on XCase that find a report inside a device patient record, or find a case event,
 * by id. On a miss they throw EntityDoesNotExistException instead of returning null.
 */
using System.Globalization;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.ZalleNo.CaseAccess;
using ObroRo.ZalleNo.CaseAccess.Events;

namespace ObroRo.ZalleNo.Helpers.Extensions
{
    internal static class CaseExtensions
    {
        public static XReport GetReportById(this XCase @case, ReferencingEntityId dprId, ReferencingEntityId reportId)
        {
            // If several records share the id, FirstOrDefault takes the first one in list order.
            XDevicePatientRecord devicePatientRecord = @case.DevicePatientRecords.FirstOrDefault(dpr => dpr.Id == dprId);
            if (devicePatientRecord == null)
            {
                throw new EntityDoesNotExistException(
                    string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.DevicePatientRecordDoesNotExists, dprId));
            }

            // The report is searched only inside the matched record, so the same report id under
            // another record is not found; the message names both ids.
            XReport report = devicePatientRecord.Reports.FirstOrDefault(report1 => report1.Id == reportId);
            if (report == null)
            {
                throw new EntityDoesNotExistException(
                    string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.ReportDoesNotExists, reportId, dprId));
            }

            return report;
        }

        public static XCaseEvent GetCaseEvent(this XCase @case, ReferencingEntityId eventId)
        {
            // A miss is handled the same way as in GetReportById: an unknown id throws rather than
            // yielding null.
            XCaseEvent caseEvent = @case.CaseEvents.FirstOrDefault(e => e.Id == eventId);
            if (caseEvent == null)
            {
                throw new EntityDoesNotExistException(
                    string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.CaseEventDoesNotExist, eventId));
            }

            return caseEvent;
        }
    }
}
