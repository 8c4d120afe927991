using System.Collections;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// This collection represents a list of <see cref="IIncidentEventEntity"/> instances.
    /// </summary>
    [ComVisible(true)]
    [ProgId("RS10v1CsDataModel.IncidentEventList")]
    [ClassInterface (ClassInterfaceType.None)]
    [ComDefaultInterface (typeof (IIncidentEventList))]
    [Guid ("635CF73E-4A28-48A3-9643-A5BDB68C8857")]
    public class IncidentEventList : TrackableEntityList<IIncidentEventEntity>, IIncidentEventList
    {
        private readonly IIncidentEntity _parentIncident;

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="IncidentEventList"/> class.
        /// </summary>
        /// <param name="parentIncident">Reference to parent incident.</param>
        public IncidentEventList (IIncidentEntity parentIncident) : base (parentIncident.EntityTreeManager)
        {
            _parentIncident = parentIncident;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="IncidentEventList"/> class using a retrieved <see cref="IDataReader">data reader</see>
        /// containing incident event records for the specified <see cref="IIncidentEntity">incident</see>.
        /// </summary>
        /// <param name="parentIncident">Reference to parent incident.</param>
        /// <param name="dataReader">The result of the retrieval of incident events for the specified incident.</param>
        public IncidentEventList (IIncidentEntity parentIncident, IDataReader dataReader) : this (parentIncident)
        {
            // This check runs after the chained constructor, so a null parentIncident fails first.
            if (dataReader == null)
            {
                throw new System.ArgumentNullException ("dataReader");
            }

            while (dataReader.Read())
            {
                // Each entity reads the reader's current row. Loaded events are already stored, so
                // they are not marked as changed.
                ForceAddWithoutMarkingAsChanged (new IncidentEventEntity (parentIncident, dataReader));
            }

            // Sorting here makes the order follow EntityComparer whatever order the query returned
            // rows in.
            Sort();
        }

        IEnumerator IIncidentEventList.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the incident that this <see cref="IncidentEventList"/> represents a list of incident events for.
        /// </summary>
        /// <value>
        /// The incident that the incident events of this collection belong to.
        /// </value>
        public IIncidentEntity ParentIncident
        {
            get
            {
                return _parentIncident;
            }
        }

        /// <summary>
        /// Searches this collection for an <see cref="IIncidentEventEntity"/> having the specified ID.
        /// </summary>
        /// <param name="eventId">The ID of the event to find.</param>
        /// <returns>
        /// <see cref="IIncidentEventEntity"/> with the specified ID or <c>null</c> if there is no item in the collection
        /// having the specified ID.
        /// </returns>
        public IIncidentEventEntity ById (ReferencingEntityId eventId)
        {
            // This is a linear scan. If several events share an ID, the first in list order is
            // returned.
            return this.FirstOrDefault (entity => (entity.Id == eventId));
        }

        /// <summary>
        /// Creates a new incident event having the specified type, adds it to this incident event list and
        /// returns it.
        /// </summary>
        /// <param name="type">The type of incident event to create.</param>
        /// <returns>
        /// A new <see cref="IIncidentEventEntity"/> instance of the specified type.
        /// </returns>
        /// <remarks>The newly created incident event can be modified as needed.</remarks>
        public IIncidentEventEntity CreateNew (EventType type)
        {
            var entity = new IncidentEventEntity (type, _parentIncident);
            // The entity is marked dirty before it is added, so a brand-new event counts as
            // unsaved.
            entity.MarkAsDirty();
            return Add (entity);
        }

        /// <summary>
        /// Creates a copy of the specified incident event entity which belongs to the current <see cref="IIncidentEntity">incident</see>.
        /// The copy of the incident event is then added to this collection.
        /// </summary>
        /// <param name="entity">The incident event whose copy is to be added to this incident event list.</param>
        /// <returns>
        /// The copy of the incident event that has been added to this collection.
        /// </returns>
        public IIncidentEventEntity AddCopy (IIncidentEventEntity entity)
        {
            // The source event may belong to another incident. The copy is made for this list's
            // parent, and the source entity is left untouched.
            return Add (entity.CreateCopy (_parentIncident));
        }

        /// <summary>
        /// Gets a read-only <see cref="IIncidentEventList"/> by selecting <see cref="IIncidentEventEntity">incident
        /// events</see> from this collection that return true for the supplied selector.
        /// </summary>
        /// <param name="selector">The selector to evaluate whether a given incident event entity will be
        /// accepted.</param>
        /// <returns>
        /// A read-only <see cref="IIncidentEventList"/>.
        /// </returns>
        public IIncidentEventList SelectAsReadOnly (System.Func <IIncidentEventEntity, bool> selector)
        {
            // Unlike CopyItems, this adds the same entity objects, not copies, so edits made
            // through the result also appear in this list.
            var selectedIncidentEvents = new IncidentEventList (_parentIncident);
            // The selector is evaluated once per event at this point. The result does not reflect
            // later additions to or removals from this list.
            selectedIncidentEvents.AddRange (from incidentEvent in this
                                             where selector (incidentEvent)
                                             select incidentEvent);

            // Writing is switched off only after AddRange, so the list is filled while it is still
            // writable.
            selectedIncidentEvents.IsWritable = false;
            return selectedIncidentEvents;
        }

        /// <summary>
        /// Gets a read-only <see cref="IIncidentEventList"/> containing all of the incident events in this collection
        /// that are for the specified responder.
        /// </summary>
        /// <param name="responderNumber">The responder to get all the incident events for.</param>
        /// <returns>
        /// A read-only <see cref="IIncidentEventList"/> with the incident events of the specified responder.
        /// </returns>
        public IIncidentEventList SelectByResponderNumber (ResponderNumber responderNumber)
        {
            return SelectAsReadOnly (incidentEvent => (incidentEvent.ResponderNumber == responderNumber));
        }

        /// <summary>
        /// Gets a read-only <see cref="IIncidentEventList"/> containing all of the incident events in this collection
        /// having the specified <see cref="EventType"/>.
        /// </summary>
        /// <param name="type">Type of the events to be selected.</param>
        /// <returns>
        /// A read-only <see cref="IIncidentEventList"/> with the incident events of the specified type.
        /// </returns>
        public IIncidentEventList SelectByType (EventType type)
        {
            return SelectAsReadOnly (incidentEvent => (incidentEvent.Type == type));
        }

        /// <summary>
        /// Sorts the incident events in this collection.
        /// </summary>
        public void Sort()
        {
            // Sorts in place using EntityComparer.Compare. Only the loading constructor calls this
            // automatically.
            Sort (EntityComparer.Compare);
        }

        /// <summary>
        /// Creates an identical copy of this collection but for the specified parent incident. All of the incident
        /// entries in this collection will belong to the specified parent incident in the copy.
        /// </summary>
        /// <param name="parentIncidentForCopy">The parent incident for the copy.</param>
        public IIncidentEventList CopyItems (IIncidentEntity parentIncidentForCopy)
        {
            var copyOfThis = new IncidentEventList (parentIncidentForCopy);
            // Each event is copied for the new parent, so the copies are independent of this
            // list's entities. Their order matches this list; Sort is not called.
            copyOfThis.AddRange (this.Select (item => item.CreateCopy (parentIncidentForCopy)));
            return copyOfThis;
        }
    }
}
