using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    /// <summary>
    ///     Encapsulates IAddress information
    /// </summary>
    internal class AddressProxy : SdkEntityProxy<IAddressEntity>, IAddress
    {
        /// <summary>
        /// Each property reads and writes the same-named field of the wrapped address entity, with
        /// no conversion or validation. Null and empty strings are stored as given, and changes
        /// appear on the entity at once.
        /// </summary>
        public AddressProxy(ISdkEntity parent, IAddressEntity entity)
            : base(parent, entity)
        {
        }

        #region IAddress Members
        /// <summary>
        ///     Gets or sets line 1
        /// </summary>
        public string Line1
        {
            get { return this.Entity.Line1; }
            set { this.Entity.Line1 = value; }
        }

        /// <summary>
        ///     Gets or sets line 2
        /// </summary>
        public string Line2
        {
            get { return this.Entity.Line2; }
            set { this.Entity.Line2 = value; }
        }

        /// <summary>
        ///     Gets or sets city
        /// </summary>
        public string City
        {
            get { return this.Entity.City; }
            set { this.Entity.City = value; }
        }

        /// <summary>
        ///     Gets or sets state or province
        /// </summary>
        public string StateOrProvince
        {
            get { return this.Entity.StateOrProvince; }
            set { this.Entity.StateOrProvince = value; }
        }

        /// <summary>
        ///     Gets or sets postal code
        /// </summary>
        public string PostalCode
        {
            get { return this.Entity.PostalCode; }
            set { this.Entity.PostalCode = value; }
        }

        /// <summary>
        ///     Gets or sets county or region
        /// </summary>
        public string CountyOrRegion
        {
            get { return this.Entity.CountyOrRegion; }
            set { this.Entity.CountyOrRegion = value; }
        }

        /// <summary>
        ///     Gets or sets country
        /// </summary>
        public string Country
        {
            get { return this.Entity.Country; }
            set { this.Entity.Country = value; }
        }
        #endregion
    }
}
