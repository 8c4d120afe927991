namespace ObroRo.CodeStatDataModel.Entities
{
	using System;
	using System.Data;
	using System.Linq;
	using System.Runtime.InteropServices;
	using ObroRo.CodeStatDataModel.Abstract;
	using ObroRo.CodeStatDataModel.Entities.Abstract;
	using ObroRo.CodeStatDataModel.Entities.Enumerations;
	using ObroRo.CodeStatDataModel.Entities.Structures;

	/// <summary>
	/// Responder List class.
	/// This class is generated based on RS10.
	/// </summary>
	[ComVisible(true), ProgId("RS10v1CsDataModel.ResponderList")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IResponderList))]
	[Guid("B42A62BB-8DD4-497E-873B-7B60DE53704A")]
	public class ResponderList : TrackableKeyedEntityList<ResponderNumber, IResponderEntity>, IResponderList
	{
		/// <summary>
		/// Parent incident.
		/// </summary>
		private readonly IIncidentEntity _parentIncident;

		/// <summary>
		/// Initializes a new instance of <see cref="ResponderList" /> class.
		/// </summary>
		public ResponderList(IIncidentEntity parentIncident)
			: base(parentIncident.EntityTreeManager, responder => responder.ResponderNumber)
		{
			// The base list is keyed by ResponderNumber through the selector above. ByNumber and
			// ContainsResponder use that key.
			_parentIncident = parentIncident;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="ResponderList" /> class.
		/// </summary>
		public ResponderList(IIncidentEntity parentIncident, IDataReader dataReader)
			: this(parentIncident)
		{
			if (dataReader == null)
			{
				throw new ArgumentNullException("dataReader");
			}

			// Reads every remaining row. A row with an unspecified ResponderNumber makes
			// ResponderEntity throw, which aborts loading.
			while (dataReader.Read())
			{
				// Loaded responders are added without being recorded as changes.
				ForceAddWithoutMarkingAsChanged(new ResponderEntity(parentIncident, dataReader));
			}
		}

		/// <summary>
		/// Called when item has been deleted.
		/// </summary>
		protected override void OnItemDeleted(IResponderEntity item)
		{
			// Deleting a responder also erases every incident event carrying its number. The erase
			// is done through the item's own ParentIncident.
			item.ParentIncident.IncidentEvents.Erase(x => x.ResponderNumber == item.ResponderNumber);
		}

		System.Collections.IEnumerator IResponderList.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns responder by ID.
		/// </summary>
		public IResponderEntity ById(ReferencingEntityId responderId)
		{
			// Linear scan by Id. Returns null when no responder matches.
			return this.FirstOrDefault((entity => entity.Id == responderId));
		}

		/// <summary>
		/// Returns responder by number.
		/// </summary>
		/// <returns>Responder instance if found, <c>null</c> if not.</returns>
		public IResponderEntity ByNumber(ResponderNumber responderNumber)
		{
			IResponderEntity responder;
			// The bool result is ignored. The method relies on responder staying null when the
			// number is absent, as documented above.
			TryGetValue(responderNumber, out responder);
			return responder;
		}

		/// <summary>
		/// Creates a new instance of <see cref="IResponderEntity" />.
		/// </summary>
		public IResponderEntity CreateNew(ResponderNumber number)
		{
			var responder = new ResponderEntity(number, _parentIncident);
			responder.MarkAsDirty();

			return Add(responder);
		}

		/// <summary>
		/// Makes a copy of specific responder and adds it to the collection.
		/// </summary>
		public IResponderEntity AddCopy(IResponderEntity entity)
		{
			return Add(entity.CreateCopy(_parentIncident));
		}

		/// <summary>
		/// Makes a copy of specific responder with provided new number and adds it to the collection.
		/// </summary>
		public IResponderEntity AddCopy(IResponderEntity entity, ResponderNumber newNumber)
		{
			return Add(entity.CreateCopy(_parentIncident, newNumber));
		}

		/// <summary>
		/// Checks if the collection contains a responder with a specific number
		/// </summary>
		/// <param name="key">Responder Number to search for</param>
		/// <returns>True if contains responder, false otherwise</returns>
		public bool ContainsResponder(ResponderNumber key)
		{
			return ContainsKey(key);
		}

		/// <summary>
		/// Copies this collection. It is assumed that no references will be shared.
		/// </summary>
		public IResponderList CopyItems(IIncidentEntity parentIncidentForCopy)
		{
			var responders = new ResponderList(parentIncidentForCopy);
			// Copies keep their numbers and are parented to parentIncidentForCopy, not to this
			// list's incident.
			responders.AddRange(this.Select(item => item.CreateCopy(parentIncidentForCopy)));
			return responders;
		}
	}
}
