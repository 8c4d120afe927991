using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    /// <summary>
    ///     Encapsulates IPatient information
    /// </summary>
    internal class PatientProxy : SdkEntityProxy<IPatientEntity>, IPatient
    {
        /// <summary>
        /// The address and name proxies are built on first access and reused afterwards, with this
        /// patient as their parent.
        /// </summary>
        private readonly Lazy<IAddress> _address;
        private readonly Lazy<IName> _name;

        public PatientProxy(ISdkEntity parent, IPatientEntity entity)
            : base(parent, entity)
        {
            _address = new Lazy<IAddress>(() => new AddressProxy(this, entity.Address));
            _name = new Lazy<IName>(() => new NameProxy(this, entity.Name));
        }

        #region IPatient Members

        /// <summary>
        ///     Gets or sets user entered patient indentifier
        /// </summary>
        public string PatientId
        {
            get { return Entity.UserEnteredPatientId; }
            set { Entity.UserEnteredPatientId = value; }
        }

        /// <summary>
        ///     Gets or sets patient gender
        /// </summary>
        public SdkPatientGender Gender
        {
            // Gender is converted between the SDK enum and the data model enum on every get and
            // set.
            get { return Entity.Gender.ToImportedType(); }
            set { Entity.Gender = value.ToOriginalType(); }
        }

        /// <summary>
        ///     Gets or sets patient race
        /// </summary>
        public string Race
        {
            get { return Entity.Race; }
            set { Entity.Race = value; }
        }

        /// <summary>
        ///     Gets or sets patient national identifier (such as SSN, etc.)
        /// </summary>
        public string NationalId
        {
            get { return Entity.NationalId; }
            set { Entity.NationalId = value; }
        }

        /// <summary>
        ///     Gets or sets patient phone number
        /// </summary>
        public string PhoneNumber
        {
            get { return Entity.PhoneNumber; }
            set { Entity.PhoneNumber = value; }
        }

        /// <summary>
        /// Read-only here; converted from the data model type on each read.
        /// </summary>
        public SdkComNullableDateTime BirthDate
        {
            get { return this.Entity.BirthDate.ToImportedType(); }
        }

        public SdkPatientAge Age
        {
            // Built from EffectiveAge and read-only; there is no setter for age here.
            get { return this.Entity.EffectiveAge.ToImportedType(); }
        }

        public IAddress Address
        {
            get { return _address.Value; }
        }

        public IName Name
        {
            get { return _name.Value; }
        }
        #endregion
    }
}
