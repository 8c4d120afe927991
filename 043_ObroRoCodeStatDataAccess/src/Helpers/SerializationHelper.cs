/*
 * Turns report bindings, report and record id pairs, and device patient record lists into small
 * XML strings for stored procedure parameters. The report methods first map in-memory ids to
 * persistent ones.
 */
namespace ObroRo.CodeStatDataAccess.Helpers
{
    using System.Linq;
    using System.Xml.Linq;
    using ObroRo.CodeStatDataModel;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Structures;

    /// <summary>
    /// This class provides helper methods for serialization and deserialization of data that are passed into storage procedures.
    /// </summary>
    internal static class SerializationHelper
    {
        #region Methods

        public static string SerializeReportIds(IReportBindingList reportBindingList)
        {
            var retval = new XElement("Reports");

            // Every item must be a ReferencingEntityId; otherwise the typed foreach throws
            // InvalidCastException.
            foreach (ReferencingEntityId reportId in reportBindingList)
            {
                var id = ((IWritableEntity)reportBindingList.ParentEvent).EntityTreeManager.GetPersistentId(reportId, true);
                // Ids that map to the empty persistent id are skipped. For example, two bindings
                // where one has no persistent id yield one Report element, and none yields an
                // empty Reports element.
                if (id != Constants.EmptyPersistentEntityId)
                {
                    retval.Add(new XElement("Report", new XAttribute("ID", id)));
                }
            }

            return retval.ToString();
        }

        public static string SerializeReportDPRIdPairs(IReport2ReportBindingList secondaryReportBindingList)
        {
            var retval = new XElement("Reports");

            foreach (ReportDPRIdPair idPair in secondaryReportBindingList)
            {
                var dprId = ((IWritableEntity) secondaryReportBindingList.ParentReport).EntityTreeManager.GetPersistentId(idPair.DevicePatientRecordId,
                                                                                                       true);
                var reportId = ((IWritableEntity)secondaryReportBindingList.ParentReport).EntityTreeManager.GetPersistentId(idPair.ReportId, true);
                // A pair is written only when both ids resolve; if either one is empty, the whole
                // pair is dropped.
                if (dprId != Constants.EmptyPersistentEntityId && reportId != Constants.EmptyPersistentEntityId)
                {
                    retval.Add(new XElement("Report", new XAttribute("DevicePatientRecordID", dprId), new XAttribute("ReportID", reportId)));
                }
            }

            return retval.ToString();
        }

        public static string SerializeDprIdentifiers(IDevicePatientRecordList dprs)
        {
            // Unlike the report methods, this writes every record, with no persistent id lookup
            // and no filtering.
            return new XElement("DPRs", dprs.Select(dpr => new XElement("DPR", new XAttribute("DPRID", dpr.DPRId), new XAttribute("RecordID", dpr.RecordId.ToString()))))
                .ToString();
        }

        #endregion
    }
}
