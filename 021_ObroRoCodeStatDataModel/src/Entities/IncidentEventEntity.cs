namespace ObroRo.CodeStatDataModel.Entities
{
    using System;
    using System.Data;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.BusinessLogic;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Entities.Structures;
    using ObroRo.CodeStatDataModel.Resources;
    using ObroRo.CodeStatDataModel.Utils;
    using ObroRo.CodeStatDataModel.Utils.Exceptions;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Defines the incident event entity type.
    /// </summary>
    [ProgId("RS10v1CsDataModel.IncidentEventEntity")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C7D7AD92-3C65-454C-804E-0D9D95C5AAD0")]
    [ComDefaultInterface(typeof(IIncidentEventEntity))]
    public class IncidentEventEntity : WritableEntity, IIncidentEventEntity
    {
        /// <summary>
        /// One id scope is shared by all incident events, so ids for this type are generated and
        /// resolved within it.
        /// </summary>
        internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();
        
        private const int CachedFieldIdLabel = 1;
        private readonly CacheManager parentIncidentBoundCache;

        private EntityId eventId = EntityId.Empty;
        private ResponderNumber responderNumber;
        private DateTime dateTime;

        /// <summary>
        /// Constructor for a new incident event entity for a new incident.
        /// </summary>
        /// <param name="type">Type of the incident event.</param>
        /// <param name="parentIncident">Parent incident.</param>
        public IncidentEventEntity(EventType type, IIncidentEntity parentIncident)
            : base(parentIncident.EntityTreeManager)
        {
            // The id is generated first so the entity always has a runtime-only id. The loading
            // constructor later replaces it with the persisted one.
            this.GenerateNewId();
            this.ParentIncident = parentIncident;
            this.Type = type;

            // The cache is built from ParentIncident, so ParentIncident must be assigned first,
            // and InitializeCache must come after this line.
            this.parentIncidentBoundCache = new CacheManager(this.ParentIncident);
            this.InitializeCache();

            // The type is checked last. An event type outside the incident set throws
            // DataModelException, and no instance is returned.
            this.VerifyEventType();
        }
        
        /// <summary>
        /// Constructor for loading an existing incident event entity from the database.
        /// </summary>
        /// <param name="parentIncident">Parent incident.</param>
        /// <param name="dataRecord">Data record.</param>
        public IncidentEventEntity(IIncidentEntity parentIncident, IDataRecord dataRecord)
            : this((EventType)dataRecord["EventTypeID"], parentIncident)
        {
            // This runs after the chained constructor and overwrites the id it generated with the
            // one mapped from IncidentEventID.
            this.eventId = this.EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["IncidentEventID"]);
            // A database null becomes ResponderNumber.Unspecified. Fields are written directly
            // rather than through the setters, so loading does not mark the entity dirty.
            this.responderNumber = dataRecord["ResponderNumber"].GetNullableDataField(ResponderNumber.Unspecified);
            this.dateTime = (DateTime)dataRecord["DateTime"];
        }

        /// <summary>
        /// Initializes the cache and add all the fields that can potentially be changed by entities connected
        /// to the parent incident by foreign key.
        /// </summary>
        private void InitializeCache()
        {
            // The label is produced by this delegate when the cache is read. It captures this
            // event, so the label reflects the event's current values.
            this.parentIncidentBoundCache.Add(CachedFieldIdLabel, () => LabelBuilder.GetEventLabel(this));
        }

        /// <summary>
        /// Changes a referencing property of a responder number.
        /// </summary>
        /// <param name="field">The referencing field.</param>
        /// <param name="newValue">New value for the property.</param>
        protected void ChangeReferencingId(ref ResponderNumber field, ResponderNumber newValue)
        {
            // If unchanged, leave the field as it is
            if (newValue == field)
            {
                // An equal value returns before validation, so it never marks the entity dirty.
                return;
            }

            // Numeric values with no named member, such as a cast integer, are rejected. The check
            // applies only when the value changes.
            if (!Enum.IsDefined(typeof(ResponderNumber), newValue))
            {
                throw new ArgumentOutOfRangeException(NonLocalizableStrings.InvalidReferencingIdException);
            }
            
            // Set new value to the field
            field = newValue;
            this.MarkAsDirty();
        }

        /// <summary>
        /// Checks that the event type is an incident event type.
        /// </summary>
        private void VerifyEventType()
        {
            if (!this.Type.IsIncidentEvent())
            {
                throw new DataModelException(NonLocalizableStrings.NotAnIncidentEvent);
            }
        }

        /// <summary>
        /// Creates a non persistent copy of an incident event to another incident.
        /// </summary>
        /// <param name="parentIncidentForCopy">Incident to copy the incident event to.</param>
        /// <returns>Copied incident event entity.</returns>
        public IIncidentEventEntity CreateCopy(IIncidentEntity parentIncidentForCopy)
        {
            // Initializer assignments run after the constructor, so the freshly generated id is
            // replaced by a runtime-only id derived from this one. The copied values go through
            // the property setters and are validated.
            var eventCopy = new IncidentEventEntity(this.Type, parentIncidentForCopy)
                {
                    eventId = this.eventId.ToRuntimeOnlyId(),
                    ResponderNumber = this.ResponderNumber,
                    DateTime = this.DateTime
                };

            // The setters skip marking when a copied value equals the new instance's default.
            // Marking here ensures the copy is always treated as changed.
            eventCopy.MarkAsDirty();

            return eventCopy;
        }

        /// <summary>
        /// Gets the incident this event belongs to.
        /// </summary>
        public IIncidentEntity ParentIncident { get; private set; }

        /// <summary>
        /// Gets the type of the incident event.
        /// </summary>
        public EventType Type { get; private set; }

        /// <summary>
        /// Gets or sets the responder number of the device that created the event.
        /// </summary>
        public ResponderNumber ResponderNumber
        {
            get
            {
                return this.responderNumber;
            }

            set
            {
                this.ChangeReferencingId(ref this.responderNumber, value);
            }
        }

        /// <summary>
        /// Gets or sets the timestamp of the incident event.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return this.dateTime;
            }

            set
            {
                this.ChangePrimaryProperty(ref this.dateTime, value);
            }
        }

        /// <summary>
        /// Gets the label for the event.
        /// </summary>
        /// <returns>The label.</returns>
        public string GetLabel()
        {
            // The label is served from the cache bound to the parent incident, not rebuilt on
            // every call.
            return this.parentIncidentBoundCache.Read<string>(CachedFieldIdLabel);
        }

        /// <summary>
        /// Gets the identifier of the incident event.
        /// </summary>
        public EntityId Id
        {
            get
            {
                return this.eventId;
            }
            
            set
            {
                this.ChangeId(EntityIdScopeId, ref this.eventId, value);
            }
        }

        /// <summary>
        /// Sets the persistent id for the entity instance while keeping the entity set up as identified by a runtime only id.
        /// This method is used for the case when a persistent entity instance is saved as a new one (i.E. SaveAs).
        /// </summary>
        /// <param name="persistentId">The persistent id.</param>
        public void SetPersistentId(int persistentId)
        {
            this.ChangePersistentId(EntityIdScopeId, ref this.eventId, persistentId);
        }

        /// <summary>
        /// Sets a runtime only internal id for the incident event instance.
        /// </summary>
        public void GenerateNewId()
        {
            this.GenerateNewId(EntityIdScopeId, ref this.eventId);
        }
    }
}
