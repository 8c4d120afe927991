using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// A collection of <see cref="ReportDPRIdPair"/> instances. 
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IReport2ReportBindingList))]
    [Guid ("E8460021-A7BC-46D0-8353-C2303FDEEC62")]
    [ProgId("RS10v1CsDataModel.Report2ReportBindingList")]
    [ComVisible(true)]
    public class Report2ReportBindingList: TrackableList<ReportDPRIdPair>, IReport2ReportBindingList
    {
        private readonly IReportEntity _parentReport;

        /// <summary>
        /// Initializes a new instance of the <see cref="Report2ReportBindingList" /> class.
        /// </summary>
        /// <param name="parentReport">Reference to parent report.</param>
        public Report2ReportBindingList(IReportEntity parentReport) : base(parentReport.EntityTreeManager)
        {
            _parentReport = parentReport;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Report2ReportBindingList" /> class.
        /// </summary>
        /// <param name="parentReport">Reference to parent report.</param>
        /// <param name="dataReader">DataReader for accessing data in SQLite database.</param>
        public Report2ReportBindingList (IReportEntity parentReport, IDataReader dataReader) : this (parentReport)
        {
            // This check runs after the chained constructor, so a null parentReport fails first.
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            while(dataReader.Read())
            {
                // Both columns are cast straight to int, so any other column type throws
                // InvalidCastException. Raw database IDs are translated into entity IDs, each in
                // its own entity scope.
                var id = new ReportDPRIdPair
                    {
                        DevicePatientRecordId = parentReport.EntityTreeManager.StateController.GetEntityId (DevicePatientRecordEntity.EntityIdScopeId, (int)dataReader["DevicePatientRecordID"]),
                        ReportId = parentReport.EntityTreeManager.StateController.GetEntityId (ReportEntity.EntityIdScopeId, (int)dataReader["ReportID"])
                    };

               // Rows read from the database are already stored, so they are not recorded as
               // added. IsChanged is false right after loading.
               ForceAddWithoutMarkingAsChanged(id);
            }
        }

        IEnumerator IReport2ReportBindingList.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the parent report for all <see cref="ReportDPRIdPair" /> instances in the collection.
        /// </summary>
        public IReportEntity ParentReport
        {
            get
            {
                return _parentReport;
            }
        }
       
        /// <summary>
        /// Creates the identical copy of the current collection, but for the specified parent report.
        /// </summary>
        /// <param name="parentReportForCopy">Parent report for the copy.</param>
        public IReport2ReportBindingList CopyItems(IReportEntity parentReportForCopy)
        {
            var copyOfThis = new Report2ReportBindingList(parentReportForCopy);
            // The pairs are added unchanged, so their ReportId still holds this list's values, not
            // those of parentReportForCopy.
            copyOfThis.AddRange (this);
            return copyOfThis;
        }

        /// <summary>
        /// Determines whether this collection has been changed - i.e. items have been added to or deleted from it.
        /// </summary>
        /// <returns>
        /// <c>true</c>, if this instance has been changed; <c>false</c> otherwise.
        /// </returns>
        public override bool IsChanged()
        {
            EnsureThatListIsWritable();
            // Only additions and deletions count as changes. A pair has no state of its own that
            // could change.
            return HasAddedItems || HasDeletedItems;
        }

        /// <summary>
        /// Marks this collection as saved by clearing the lists of added and deleted items.
        /// </summary>
        public override void MarkAsSaved()
        {
            EnsureThatListIsWritable();
            ClearAddedAndDeletedItemLists();
        }
    }
}
