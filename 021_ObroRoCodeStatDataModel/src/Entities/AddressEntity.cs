/*
 * Represents a postal address owned by an incident or patient entity and exposed to COM through
 * IAddressEntity. A new instance either starts blank with a freshly generated id or is filled from
 * a data record. Property setters hand changes to the WritableEntity base through
 * ChangePrimaryProperty, and id changes go through ChangeId. Every id is tied to the static
 * EntityIdScopeId, which all address instances share. CreateCopy builds a new instance under
 * another parent, gives it a runtime-only form of the current id, and marks it dirty.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComVisible(true)]
    [Guid("1C49E28A-6F64-42E5-8D9F-115E1260F4FF")]
    [ProgId("RS10v1CsDataModel.AddressEntity")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAddressEntity))]
    public class AddressEntity : WritableEntity, IAddressEntity
    {
        /// <summary>
        /// One scope object for the whole class; every id operation below (GetEntityId, ChangeId,
        /// ChangePersistentId, GenerateNewId) receives it, so address ids are kept apart from other
        /// entity kinds' ids.
        /// </summary>
        internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();

        #region Non-interface public properties

        public IWritableEntity ParentEntity => _parentEntity;

        #endregion Non-interface public properties

        #region Interface properties

        public string Line1
        {
            get => _line1;
            set => ChangePrimaryProperty(ref _line1, value);
        }

        public string Line2
        {
            get => _line2;
            set => ChangePrimaryProperty(ref _line2, value);
        }

        public string City
        {
            get => _city;
            set => ChangePrimaryProperty(ref _city, value);
        }

        public string StateOrProvince
        {
            get => _stateOrProvince;
            set => ChangePrimaryProperty(ref _stateOrProvince, value);
        }

        public string PostalCode
        {
            get => _postalCode;
            set => ChangePrimaryProperty(ref _postalCode, value);
        }

        public string CountyOrRegion
        {
            get => _countyOrRegion;
            set => ChangePrimaryProperty(ref _countyOrRegion, value);
        }

        public string Country
        {
            get => _country;
            set => ChangePrimaryProperty(ref _country, value);
        }

        public EntityId Id
        {
            get => _addressId;
            set => ChangeId(EntityIdScopeId, ref _addressId, value);
        }

        #endregion Interface properties

        #region Private data members

        private readonly IWritableEntity _parentEntity;
        /// <summary>
        /// Stays Empty only until the constructor runs, because the shared private constructor
        /// always calls GenerateNewId.
        /// </summary>
        private EntityId _addressId = EntityId.Empty;
        private string _line1 = String.Empty;
        private string _line2 = String.Empty;
        private string _city = String.Empty;
        private string _stateOrProvince = String.Empty;
        private string _postalCode = String.Empty;
        private string _countyOrRegion = String.Empty;
        private string _country = String.Empty;

        #endregion Private data members

        #region Constructors

        /// <summary>
        /// The base call reads parentEntity.EntityTreeManager before the body runs, so a null
        /// parent fails with a NullReferenceException. The id is generated before _parentEntity is
        /// assigned.
        /// </summary>
        private AddressEntity(IWritableEntity parentEntity)
            : base(parentEntity.EntityTreeManager)
        {
            GenerateNewId();
            _parentEntity = parentEntity;
        }

        /// <summary>
        /// Chains to the blank constructor first, so a generated id exists briefly and is then
        /// replaced by the persisted one read below. The dataRecord null check therefore runs only
        /// after that step.
        /// </summary>
        private AddressEntity(IWritableEntity parentEntity, IDataRecord dataRecord)
            : this(parentEntity)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException(nameof(dataRecord));
            }
            // The AddressID column is unboxed directly to int, so a DBNull or a value of another
            // numeric type throws InvalidCastException.
            _addressId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["AddressID"]);
            // Each text column is read through DataFieldHelper with String.Empty as the fallback,
            // which matches the field initializers.
            _line1 = DataFieldHelper.GetNullableDataField<string>(dataRecord["Line1"], String.Empty);
            _line2 = DataFieldHelper.GetNullableDataField<string>(dataRecord["Line2"], String.Empty);
            _city = DataFieldHelper.GetNullableDataField<string>(dataRecord["City"], String.Empty);
            _stateOrProvince = DataFieldHelper.GetNullableDataField<string>(dataRecord["StateOrProvince"], String.Empty);
            _postalCode = DataFieldHelper.GetNullableDataField<string>(dataRecord["PostalCode"], String.Empty);
            _countyOrRegion = DataFieldHelper.GetNullableDataField<string>(dataRecord["CountyOrRegion"], String.Empty);
            _country = DataFieldHelper.GetNullableDataField<string>(dataRecord["Country"], String.Empty);
        }

        /// <summary>
        /// The public constructors limit the parent to an incident or patient and cast it to
        /// IWritableEntity. The cast throws if the object does not implement that interface.
        /// </summary>
        public AddressEntity(IIncidentEntity parentEntity)
            : this((IWritableEntity)parentEntity)
        {
        }

        public AddressEntity(IPatientEntity parentEntity)
            : this((IWritableEntity)parentEntity)
        {
        }

        public AddressEntity(IIncidentEntity parentEntity, IDataRecord dataRecord)
            : this((IWritableEntity)parentEntity, dataRecord)
        {
        }

        public AddressEntity(IPatientEntity parentEntity, IDataRecord dataRecord)
            : this((IWritableEntity)parentEntity, dataRecord)
        {
        }

        #endregion Constructors

        #region Interface methods

        /// <summary>
        /// The object initializer runs after the constructor, so the freshly generated id is
        /// overwritten by the runtime-only form of this entity's id. The text values are assigned
        /// through the property setters, not the fields, and MarkAsDirty is called afterwards.
        /// </summary>
        public IAddressEntity CreateCopy(IWritableEntity parentEntityForCopy)
        {
            var copy = new AddressEntity(parentEntityForCopy)
                {
                    _addressId = _addressId.ToRuntimeOnlyId(),
                    Line1 = Line1,
                    Line2 = Line2,
                    City = City,
                    StateOrProvince = StateOrProvince,
                    PostalCode = PostalCode,
                    CountyOrRegion = CountyOrRegion,
                    Country = Country
                };
            copy.MarkAsDirty();
            return copy;
        }

        /// <summary>
        /// Replaces the persistent part of the current id within the address scope.
        /// </summary>
        public void SetPersistentId(int persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _addressId, persistentId);
        }

        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _addressId);
        }

        #endregion Interface methods
    }
}
