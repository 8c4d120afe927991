namespace ObroRo.CodeStatDataModel.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.BusinessLogic;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Structures;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    /// A trackable list of report entities. 
    /// </summary>
    [Guid("60914275-7D11-4865-AB47-1ECB854FD59E")]
    [ComVisible(true)]
    [ProgId("RS10v1CsDataModel.ReportList")]
    [ComDefaultInterface(typeof(IReportList))]
    [ClassInterface(ClassInterfaceType.None)]
    public class ReportList : TrackableEntityList<IReportEntity>, IReportList
    {
        #region Fields

        /// <summary>
        /// Fixed for the list's lifetime. SelectAsReadOnly passes it on to the lists it builds,
        /// while CopyItems uses the caller's parent instead.
        /// </summary>
        private readonly IDevicePatientRecordEntity _parentDpr;

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportList"/> class.
        /// </summary>
        /// <param name="parentDevicePatientRecord">
        /// The parent device patient record.
        /// </param>
        public ReportList(IDevicePatientRecordEntity parentDevicePatientRecord)
            : base(parentDevicePatientRecord.EntityTreeManager)
        {
            this._parentDpr = parentDevicePatientRecord;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportList"/> class.
        /// </summary>
        /// <param name="parentDevicePatientRecord">The parent device patient record.</param>
        /// <param name="dataReader">A data reader pointed to a record set of reports.</param>
        public ReportList(IDevicePatientRecordEntity parentDevicePatientRecord, IDataReader dataReader)
            : this(parentDevicePatientRecord)
        {
            if (dataReader != null)
            {
                while (dataReader.Read())
                {
                    // Rows from the database are added without marking the list as changed, so
                    // loading does not count as an edit.
                    this.ForceAddWithoutMarkingAsChanged(
                        new ReportEntity(dataReader, parentDevicePatientRecord));
                }
            }
            else
            {
                // A null reader is rejected only after the chained constructor has already run.
                throw new ArgumentNullException("dataReader");
            }

            // Reports must be sorted in descending order, as they are added to the database on capture and are 
            // therefore read back in order of creation sequence.
            this.Sort();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Records an item as deleted.
        /// </summary>
        /// <param name="item">An item.</param>
        protected override void OnItemDeleted(IReportEntity item)
        {
            // Go see if the report is used in any events.
            if (item.Id.IsEmpty())
            {
                // With an empty Id nothing below runs; no events or secondary bindings are
                // touched.
                return;
            }

            ICaseEventList caseEvents = item.ParentDevicePatientRecord.ParentCase.Events;
            // Events are collected here and deleted after the loop, so caseEvents is not modified
            // while it is being enumerated.
            List<ICaseEventEntity> caseEventsToDelete = new List<ICaseEventEntity>();
            foreach (ICaseEventEntity caseEvent in caseEvents)
            {
                // Only events tied to this report's DPR are examined. An event with an empty DPR
                // Id never matches, even when the parent DPR Id is also empty.
                if (!caseEvent.DevicePatientRecordId.IsEmpty() &&
                    (caseEvent.DevicePatientRecordId == item.ParentDevicePatientRecord.Id))
                {
                    // An event bound to this report alone would be left with no bindings, so it is
                    // deleted outright. This must be tested before Erase, which would drop Count
                    // to zero. Events with other bindings only lose this one.
                    if (caseEvent.ReportBindings.Count == 1 && caseEvent.ReportBindings[0] == item.Id)
                    {
                        caseEventsToDelete.Add(caseEvent);
                    }

                    IReportBindingList reportBindings = caseEvent.ReportBindings;
                    // Runs for every matching event, including those already queued for deletion.
                    reportBindings.Erase(reportId => reportId == item.Id);
                }
            }

            foreach (var caseEvent in caseEventsToDelete)
            {
                caseEvents.Delete(caseEvent);
            }

            // Go see if the report is used as a secondary report in any model.
            foreach (IDevicePatientRecordEntity dpr in item.ParentDevicePatientRecord.ParentCase.DevicePatientRecords)
            {
                // Local copies of this iteration's values. Under C# 4 a
                // foreach variable is a single variable shared across iterations.
                var tempDpr = dpr;
                foreach (IReportEntity report in dpr.Reports)
                {
                    var tempReport = report;
                    tempReport.SecondaryReportBindings.Erase(pair => pair.DevicePatientRecordId == item.ParentDevicePatientRecord.Id &&
                                                                 pair.ReportId == item.Id);
                }
            }
        }

        #endregion

        #region Explicit Interface Methods

        /// <summary>
        /// Sorts the report in the list in descending order
        /// </summary>
        public void Sort()
        {
            this.Sort(EntityComparer.Compare);
        }

        /// <summary>
        /// Makes a copy of the list
        /// </summary>
        /// <returns>The copy of the list</returns>
        public IReportList CopyItems(IDevicePatientRecordEntity parentDevicePatientRecordForCopy)
        {
            var returnValue = new ReportList(parentDevicePatientRecordForCopy);
            // Every copy is parented to parentDevicePatientRecordForCopy, not to this list's DPR.
            returnValue.AddRange(this.Select(item => item.CreateCopy(parentDevicePatientRecordForCopy)));
            return returnValue;
        }

        /// <summary>
        /// Gets an enumerator for COM access. 
        /// </summary>
        /// <returns>An enumerator for COM access.</returns>
        System.Collections.IEnumerator IReportList.GetEnumerator()
        {
            // Non-generic enumerator exposed through IReportList for COM clients.
            return this.GetEnumerator();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the parent DPR of the case.
        /// </summary>
        /// <value>The parent DPR of the case.</value>
        public IDevicePatientRecordEntity ParentDevicePatientRecord
        {
            get
            {
                return this._parentDpr;
            }
        }

        #endregion

        #region Explicit Interface Methods

        /// <summary>
        /// Gets the report with the specified report Id.
        /// </summary>
        /// <param name="reportId">The report Id.</param>
        /// <returns>The report with the specified report Id.</returns>
        public IReportEntity ById(ReferencingEntityId reportId)
        {
            // Returns null when no report has the Id.
            return this.FirstOrDefault(entity => entity.Id == reportId);
        }

        /// <summary>
        /// Selects all of the relevant reports as a read-only list.
        /// </summary>
        /// <param name="selector">Predicate that describes the reports to be returned.</param>
        /// <returns>All reports that match the description.</returns>
        public IReportList SelectAsReadOnly(Func<IReportEntity, bool> selector)
        {
            var returnValue = new ReportList(this._parentDpr);
            returnValue.AddRange(this.Where(report => selector(report)));
            // Set only after AddRange, because the list must still be writable while it is being
            // filled.
            returnValue.IsWritable = false;
            return returnValue;
        }

        /// <summary>
        /// Creates a new report of the specified type. Additionally it adds the report to this collection.
        /// </summary>
        /// <param name="type">The report type.</param>
        /// <returns>A new report of the specified type.</returns>
        public IReportEntity CreateNew(ReportType type)
        {
            var report = new ReportEntity(type, this._parentDpr);
            // Marked dirty before it is added, so the new report is dirty in its own right, apart
            // from the list's added-item record.
            report.MarkAsDirty();
            return this.Add(report);
        }

        /// <summary>
        /// Creates a copy of the specified report and adds it to the current list.
        /// </summary>
        /// <param name="entity">The report to copy and add.</param>
        /// <returns>
        /// The copy of the report that was added to the current list.
        /// </returns>
        public IReportEntity AddCopy(IReportEntity entity)
        {
            // The copy is parented to this list's DPR, whichever DPR the source belonged to.
            return this.Add(entity.CreateCopy(this._parentDpr));
        }

        #endregion
    }
}
