/*
 * Keeps the values recorded for one case event as a COM-visible tracked list keyed by each value's
 * Type, so lookup by type goes through the key while lookup by id scans the list. Rows from a data
 * reader enter through ForceAddWithoutMarkingAsChanged. New, copied and duplicated items enter
 * through Add or AddRange. Every copied item is re-created with the target event as its parent.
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
	[Guid("0C32995B-EFC6-4EBF-96CB-76B3EAC2786C"), ClassInterface(ClassInterfaceType.None), ComVisible(true), ComDefaultInterface(typeof(IEventValueList))]
	[ProgId("RS10v1CsDataModel.EventValueList")]
	public class EventValueList : TrackableKeyedEntityList<EventValue, IEventValueEntity>, IEventValueList
	{
		private readonly ICaseEventEntity _parentEvent;

		public EventValueList(ICaseEventEntity parentEvent)
            : base(parentEvent.EntityTreeManager, eventValue => eventValue.Type)
		{
			this._parentEvent = parentEvent;
		}

		public EventValueList(ICaseEventEntity parentEvent, IDataReader dataReader) : this(parentEvent)
		{
			if (dataReader == null)
			{
				throw new ArgumentNullException("dataReader");
			}

			// Reads until the reader is exhausted, one entity per row; the reader is neither
			// closed nor disposed here.
			while (dataReader.Read())
			{
				ForceAddWithoutMarkingAsChanged(new EventValueEntity(dataReader, parentEvent));
			}
		}

		System.Collections.IEnumerator IEventValueList.GetEnumerator()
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
		/// Linear scan; returns null when no item has that id.
		/// </summary>
		public IEventValueEntity ById(ReferencingEntityId eventValueId)
		{
			return this.FirstOrDefault(entity => entity.Id == eventValueId);
		}

		/// <summary>
		/// GetByTypeOrCreateNew relies on this returning null when the type is absent.
		/// </summary>
		public IEventValueEntity ByType(EventValue type)
		{
			IEventValueEntity foundItem;
			TryGetValue(type, out foundItem);
			return foundItem;
		}

		/// <summary>
		/// Marked dirty before it is added, so it counts as a change to be saved.
		/// </summary>
		public IEventValueEntity CreateNew(EventValue type)
		{
			var newItem = new EventValueEntity(type, _parentEvent);
			newItem.MarkAsDirty();

			return Add(newItem);
		}

		/// <summary>
		/// Example: if no entry of the given type exists, one is created, marked dirty and added;
		/// otherwise the existing entry is returned and nothing changes.
		/// </summary>
		public IEventValueEntity GetByTypeOrCreateNew(EventValue type)
		{
			return ByType(type) ?? CreateNew(type);
		}

		public IEventValueEntity AddCopy(IEventValueEntity entity)
		{
			return Add(entity.CreateCopy(this._parentEvent));
		}

		public bool ContainsValue(EventValue key)
		{
			return ContainsKey(key);
		}

		/// <summary>
		/// The new list uses the target event's tree manager, and each item is copied with that
		/// event as parent.
		/// </summary>
		public IEventValueList CopyItems(ICaseEventEntity parentEventForCopy)
		{
			var copy = new EventValueList(parentEventForCopy);
			copy.AddRange(this.Select(item => item.CreateCopy(parentEventForCopy)));
			
			return copy;
		}
	}
}
