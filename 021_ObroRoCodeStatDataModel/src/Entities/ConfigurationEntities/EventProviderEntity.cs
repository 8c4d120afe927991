using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities
{
    /// <summary>
    /// A clinician provider (unit member) entity
    /// </summary>
    [Guid("37141D06-C084-4025-9F7D-4C4B4A34D0B2")]
    [ProgId(Interface.ComProgIdPrefix + "EventProviderEntity")]
    [ComDefaultInterface(typeof(IEventProviderEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class EventProviderEntity : CompositeEntity, IEventProviderEntity, IEntityWithRevision
    {
        /// <summary>
        /// Entity ID Instance Scope
        /// </summary>
        internal static readonly EntityIdScopeId EntityIdScopeId = new EntityIdScopeId();

        /// <summary>
        /// The Ultrafire generated ID of the event provider
        /// </summary>
        private EntityId _eventProviderId = EntityId.Empty;

        /// <summary>
        /// The ProviderID within Ultrafire -- this is a unique ID on the Server
        /// </summary>
        private readonly string _providerId = string.Empty;

        /// <summary>
        /// Name of the event provider
        /// </summary>
        private IPersonNameEntity _name;

        /// <summary>
        /// The Provider type
        /// </summary>
        private string _type = string.Empty;

        /// <summary>
        /// Is this provider in use; i.e. does it appear in either the values table or the event table
        /// </summary>
        private readonly bool _isUsed;

        /// <summary>
        /// Constructor to create a new "Runtime" event provider
        /// </summary>
        public EventProviderEntity(IEntityTreeManager entityTreeManager, string providerId) : base(entityTreeManager)
        {
            GenerateNewId();

            // Null or blank IDs are rejected. The stored ID is trimmed, so it matches the list's
            // trimmed lookups.
            if (providerId == null) { throw new ArgumentNullException("providerId"); }
            providerId = providerId.Trim();
            if (providerId.Length == 0) { throw new DataModelException(NonLocalizableStrings.ProviderIdCannotBeEmpty); }

            // A new provider starts with an empty revision. Loaded providers take the stored one.
            Revision = new byte[0];
            _providerId = providerId;

            // Each provider owns a name child from construction on.
            _name = new PersonNameEntity(this);
            AddChild(_name);
        }

        /// <summary>
        /// Constructor to create entity from existing data
        /// </summary>
        public EventProviderEntity(IEntityTreeManager entityTreeManager, System.Data.IDataRecord dataRecord)
            : base(entityTreeManager)
        {
            GenerateNewId();

            // Replaces the ID generated above with the one mapped from the stored EventProviderID
            // in this entity's ID scope.
            _eventProviderId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["EventProviderID"]);
            // Revision, ProviderID and IsUsed are cast directly, so these columns must not be
            // null.
            Revision = (byte[])dataRecord["Revision"];
            _providerId = ((string)dataRecord["ProviderID"]).Trim();
            _type = DataFieldHelper.GetNullableDataField(dataRecord["ProviderType"], string.Empty);
            // IsUsed is set only here. Providers made by the other constructor, including copies,
            // report false.
            _isUsed = (bool)dataRecord["IsUsed"];
            
            _name = new PersonNameEntity(this, dataRecord);
            AddChild(_name);
        }

        /// <summary>
        /// Creates a copy of the provider
        /// </summary>
        public IEventProviderEntity CreateCopy(IEntityTreeManager entityTreeManagerForCopy)
        {
            // ProviderId goes through the constructor because the field is readonly. The
            // constructor's fresh name child is then replaced through the Name setter.
            var copy = new EventProviderEntity(entityTreeManagerForCopy, ProviderId)
            {
                _eventProviderId = _eventProviderId.ToRuntimeOnlyId(),
                Type = Type,
                Name = Name
            };

            copy.MarkAsDirty();

            return copy;
        }

        /// <summary>
        /// Type of provider
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { ChangePrimaryProperty(ref _type, value); }
        }

        /// <summary>
        /// Unique identifier for a provider
        /// </summary>
        public string ProviderId
        {
            get { return _providerId; }
        }
        
        /// <summary>
        /// Returns true if this provider has been used; i.e. provider appears in either the values table or the event table
        /// </summary>
        public bool IsUsed
        {
            get { return _isUsed; }
        }

        /// <summary>
        /// Provider's name
        /// </summary>
        public IPersonNameEntity Name
        {
            get { return _name; }

            set
            {
                // Assigning the current name does nothing. Otherwise the stored child is what
                // value.CreateCopy(this) returns, swapped in for the old child.
                if (ReferenceEquals(value, _name))
                { return; }

                var oldName = _name;
                _name = value.CreateCopy(this);
                ReplaceChild(oldName, _name);

                MarkAsDirty();
            }
        }
    
        #region IEntityWithID Implementation

        /// <summary>
        /// Unique key
        /// </summary>
        public EntityId Id
        {
            get { return _eventProviderId; }

            set { ChangeId(EntityIdScopeId, ref _eventProviderId, value); }
        }

        /// <summary>
        /// Set the persistent ID of this event provider
        /// </summary>
        public void SetPersistentId(int persistentId)
        {
            // Shares EntityIdScopeId with the ID property and the loading constructor.
            ChangePersistentId(EntityIdScopeId, ref _eventProviderId, persistentId);
        }

        /// <summary>
        /// Assign a new, unique Id to this event provider
        /// </summary>
        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _eventProviderId);
        }

        #endregion

        #region IEntityWithRevision Implementation

        /// <summary>
        /// Revision indentifier
        /// </summary>
        public byte[] Revision { get; set; }

        #endregion
    }
}
