/*
 * Keeps the vital signs recorded for one case event as a COM-visible tracked list keyed by each
 * vital's EventValue type. Items loaded from a data reader go in through
 * ForceAddWithoutMarkingAsChanged, while CreateNew marks its item dirty before Add. Lookup by type
 * uses the key, and lookup by id walks the list. Copy methods rebuild each item under the target
 * event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities
{
	[Guid("72DF1B34-D281-4ADF-82DF-8B8C761B2A1B"), ClassInterface(ClassInterfaceType.None), ComVisible(true), ComDefaultInterface(typeof(IEventVitalList))]
	[ProgId("RS10v1CsDataModel.EventVitalList")]
	public class EventVitalList : TrackableKeyedEntityList<EventValue, IEventVitalEntity>, IEventVitalList
	{
		private readonly ICaseEventEntity _parentEvent;

		public EventVitalList(ICaseEventEntity parentEvent)
            : base(parentEvent.EntityTreeManager, vital => vital.Type)
		{
			this._parentEvent = parentEvent;
		}

		public EventVitalList(ICaseEventEntity parentEvent, IDataReader dataReader) : this(parentEvent)
		{
			if (dataReader == null)
			{
				throw new ArgumentNullException("dataReader");
			}

			// One EventVitalEntity is built from each remaining row; the caller keeps ownership of
			// the reader.
			while (dataReader.Read())
			{
				ForceAddWithoutMarkingAsChanged(new EventVitalEntity(dataReader, parentEvent));
			}
		}

		System.Collections.IEnumerator IEventVitalList.GetEnumerator()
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
		/// Returns null when no vital has the given id.
		/// </summary>
		public IEventVitalEntity ById(ReferencingEntityId eventVitalId)
		{
			return this.FirstOrDefault(entity => entity.Id == eventVitalId);
		}

		/// <summary>
		/// Yields null for a missing type; callers test the result rather than a return flag.
		/// </summary>
		public IEventVitalEntity ByType(EventValue type)
		{
			IEventVitalEntity foundItem;
			TryGetValue(type, out foundItem);
			return foundItem;
		}

		/// <summary>
		/// The new vital is marked dirty so it is saved with the event.
		/// </summary>
		public IEventVitalEntity CreateNew(EventValue type)
		{
			var newItem = new EventVitalEntity(type, _parentEvent);
			newItem.MarkAsDirty();

			return Add(newItem);
		}

		public IEventVitalEntity AddCopy(IEventVitalEntity entity)
		{
			return Add(entity.CreateCopy(this._parentEvent));
		}

		public bool ContainsVital(EventValue key)
		{
			return ContainsKey(key);
		}

		/// <summary>
		/// Items are re-created with parentEventForCopy as their parent, not shared with this list.
		/// </summary>
		public IEventVitalList CopyItems(ICaseEventEntity parentEventForCopy)
		{
			var copy = new EventVitalList(parentEventForCopy);
			copy.AddRange(this.Select(item => item.CreateCopy(parentEventForCopy)));
			
			return copy;
		}
	}
}
