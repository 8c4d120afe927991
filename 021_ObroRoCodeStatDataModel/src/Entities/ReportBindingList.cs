/*
 * Records which reports are bound to one case event, holding report ids rather than report
 * entities. Loading maps each ReportID column through the state controller in ReportEntity's id
 * scope. Change tracking is overridden so that only added and deleted ids count.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities
{
	[Guid("6940E0C6-7668-41B6-B6DA-6AC955C282C5"), ClassInterface(ClassInterfaceType.None), ComVisible(true), ComDefaultInterface(typeof(IReportBindingList))]
	[ProgId("RS10v1CsDataModel.ReportBindingList")]
	public class ReportBindingList : TrackableList<ReferencingEntityId>, IReportBindingList
	{
		private readonly ICaseEventEntity _parentEvent;

        public ReportBindingList(ICaseEventEntity parentEvent)
            : base(parentEvent.EntityTreeManager)
        {
			this._parentEvent = parentEvent;
		}

		public ReportBindingList(ICaseEventEntity parentEvent, IDataReader dataReader) : this(parentEvent)
		{
			if (dataReader == null)
			{
				throw new ArgumentNullException("dataReader");
			}

			while (dataReader.Read())
			{
			    // Uses ReportEntity's scope so these ids match the ids of the report entities
			    // themselves.
			    ForceAddWithoutMarkingAsChanged(parentEvent.EntityTreeManager.StateController.GetEntityId( ReportEntity.EntityIdScopeId, (int)dataReader["ReportID"]));
			}
		}

		System.Collections.IEnumerator IReportBindingList.GetEnumerator()
		{
            return this.GetEnumerator();
		}

		public ICaseEventEntity ParentEvent
		{
			get
			{
				return this._parentEvent;
			}
		}

		/// <summary>
		/// Copies the ids as they are, since they refer to reports rather than owning them.
		/// </summary>
		public IReportBindingList CopyItems(ICaseEventEntity parentEventForCopy)
		{
            var copy = new ReportBindingList(parentEventForCopy);
			copy.AddRange(this);

		    return copy;
		}

        /// <summary>
        /// Edits made in place do not count; only added or deleted ids make the list changed.
        /// EnsureThatListIsWritable runs first.
        /// </summary>
        public override bool IsChanged()
        {
            EnsureThatListIsWritable();
            return HasAddedItems || HasDeletedItems;
        }

        /// <summary>
        /// Clears the added and deleted logs, so IsChanged returns false until the next add or
        /// delete.
        /// </summary>
        public override void MarkAsSaved()
        {
            EnsureThatListIsWritable();
            ClearAddedAndDeletedItemLists();
        }
	}
}
