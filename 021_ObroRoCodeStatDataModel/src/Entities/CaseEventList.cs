/*
 * Holds the events of one case as a change-tracked, COM-visible list and adds event-specific rules
 * on top of it. Loading from a data reader adds rows untracked and sorts them with EntityComparer.
 * Deletion is refused while a report in any of the case's device patient records names the event
 * as its primary event. The Select methods return read-only filtered views that reuse the same
 * event objects, whereas CopyItems builds independent copies. The value accessors read a value
 * from the first event of a given type, or return the caller's default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <exclude />
    [ProgId("RS10v1CsDataModel.CaseEventList")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICaseEventList))]
    [Guid("DFE34770-29E8-45B5-9008-8FB1DDDF4A5B")]
    [ComVisible(true)]
    public class CaseEventList : TrackableEntityList<ICaseEventEntity>, ICaseEventList
    {
        /// <summary>
        /// Owner case passed to every event this list constructs; the deletion check reads the case
        /// through each item instead.
        /// </summary>
        private readonly ICaseEntity _parentCase;

        /// <summary>
        /// parentCase must not be null, since its EntityTreeManager is read for the base
        /// constructor.
        /// </summary>
        public CaseEventList(ICaseEntity parentCase) : base(parentCase.EntityTreeManager)
        {
            _parentCase = parentCase;
        }

        public CaseEventList(ICaseEntity parentCase, IDataReader dataReader) : this(parentCase)
        {
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            // Each row becomes a CaseEventEntity added without being marked as changed, and the
            // whole list is sorted once at the end.
            while (dataReader.Read())
            {
                ForceAddWithoutMarkingAsChanged(new CaseEventEntity(dataReader, parentCase));
            }
            Sort();
        }

        protected override void OnItemDeleting(ICaseEventEntity item)
        {
            // An event with an empty Id cannot be referenced by any report's PrimaryEventId, so
            // the check is skipped.
            if (!item.Id.IsEmpty())
            {
                // Any report across all of the case's device patient records counts; one match is
                // enough to block the delete.
                if (
                    item.ParentCase.DevicePatientRecords.Any(
                        dpr => dpr.Reports.Any(rpt => rpt.PrimaryEventId == item.Id)))
                {
                    // Finds the first matching report again to put its id and its device patient
                    // record's id into the exception message.
                    var ids =
                        item.ParentCase.DevicePatientRecords.SelectMany(dpr => dpr.Reports, (dpr, report) => new {dpr, report})
                            .Where(b => b.report.PrimaryEventId == item.Id)
                            .Select(b => new {ReportId = b.report.Id, DprId = b.report.ParentDevicePatientRecord.Id}).First();
                    throw new DataModelException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            NonLocalizableStrings.CannotDeletePrimaryEventFormatString,
                            item.Id,
                            ids.DprId,
                            ids.ReportId));
                }
            }
        }

        System.Collections.IEnumerator ICaseEventList.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region ICaseEventList Members

        public ICaseEntity ParentCase
        {
            get { return _parentCase; }
        }

        /// <summary>
        /// Returns null when no event has that id.
        /// </summary>
        public ICaseEventEntity ById(ReferencingEntityId eventId)
        {
            return this.FirstOrDefault(entity => entity.Id == eventId);
        }

        public ICaseEventList SelectAsReadOnly(Func<ICaseEventEntity, bool> selector)
        {
            // The filtered entities are added as they are, not copied, and IsWritable is set to
            // false only after AddRange has filled the list.
            var list = new CaseEventList(_parentCase);
            list.AddRange(this.Where(caseEvent => selector(caseEvent)));
            list.IsWritable = false;
            return list;
        }

        public ICaseEventList SelectByCategory(EventCategory category)
        {
            return SelectAsReadOnly(caseEvent => caseEvent.Template.Category == category);
        }

        public ICaseEventList SelectByDprId(EntityId dprId)
        {
            // Both conditions must hold: an event on the right record with no report bindings is
            // left out.
            return SelectAsReadOnly(caseEvent => ((caseEvent.DevicePatientRecordId == dprId) && (caseEvent.ReportBindings.Count > 0)));
        }

        public ICaseEventList SelectByType(EventType type)
        {
            return SelectAsReadOnly(caseEvent => caseEvent.Type == type);
        }

        /// <summary>
        /// The new event is built with the given type and this list's case before it is marked and
        /// added.
        /// </summary>
        public ICaseEventEntity CreateNew(EventType type)
        {
            var entity = new CaseEventEntity(type, _parentCase);

            // Important: Current implementation requires that all newly added items must be marked as changed
            //   See TrackableEntityList<T>.RegisterAddedItem
            entity.MarkAsDirty();

            return Add(entity);
        }

        public ICaseEventEntity AddCopy(ICaseEventEntity entity)
        {
            return Add(entity.CreateCopy(_parentCase));
        }

        public void Sort()
        {
            Sort(EntityComparer.Compare);
        }

        public ICaseEventList CopyItems(ICaseEntity parentCaseForCopy)
        {
            // Unlike SelectAsReadOnly, this creates a writable list of CreateCopy results owned by
            // parentCaseForCopy.
            var newList = new CaseEventList(parentCaseForCopy);
            newList.AddRange(this.Select(item => item.CreateCopy(parentCaseForCopy)));
            return newList;
        }

        #endregion ICaseEventList Members

        #region Report-bound Event Methods

        public ICaseEventEntity CreateNewReportBound(EventType type, IReportEntity report, DateTime deviceTime)
        {
            // The report supplies both the record id and the binding, so it is checked before the
            // event is built.
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            // The event takes its record id from the report's parent device patient record, and
            // the report's id is added to its bindings.
            var newEvent = new CaseEventEntity(type, _parentCase)
            {
                DeviceTime = deviceTime,
                DevicePatientRecordId = report.ParentDevicePatientRecord.Id
            };
            newEvent.ReportBindings.Add(report.Id);

            // Important: Current implementation requires that all newly added items must be marked as changed
            //   See TrackableEntityList<T>.RegisterAddedItem
            newEvent.MarkAsDirty();

            // The result of Add is ignored; the caller receives the event object that was built
            // here.
            Add(newEvent);
            return newEvent;
        }

        #endregion Report-bound Event Methods

        #region Event Value Accessors

        public string GetStringEventValueOrDefault(EventType eventType, EventValue valueType, string defaultValue)
        {
            return GetEventValueOrDefault(
                eventType, e => e.GetStringEventValueOrDefault(valueType, defaultValue), defaultValue);
        }

        public bool GetBooleanEventValueOrDefault(EventType eventType, EventValue valueType, bool defaultValue)
        {
            return GetEventValueOrDefault(
                eventType, e => e.GetBooleanEventValueOrDefault(valueType, defaultValue), defaultValue);
        }

        public int GetInt32EventValueOrDefault(EventType eventType, EventValue valueType, int defaultValue)
        {
            return GetEventValueOrDefault(
                eventType, e => e.GetInt32EventValueOrDefault(valueType, defaultValue), defaultValue);
        }

        public string GetFormattedEventValueOrDefault(EventType eventType, EventValue valueType, string defaultValue)
        {
            return GetEventValueOrDefault(
                eventType, e => e.GetFormattedEventValueOrDefault(valueType, defaultValue), defaultValue);
        }

        private TValue GetEventValueOrDefault<TValue>(EventType eventType,
            Func<ICaseEventEntity, TValue> valueExtractor, TValue defaultValue)
        {
            // Only the first event of the type, in list order, is read. For example, with two
            // events of the type, the value comes from the earlier one, and with none the caller's
            // defaultValue is returned without calling valueExtractor.
            var firstMatchingEvent = this.FirstOrDefault(e => e.Type == eventType);
            return firstMatchingEvent == null ? defaultValue : valueExtractor(firstMatchingEvent);
        }

        #endregion Event Value Accessors
    }
}
