using System;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Class that maps to an xml element in the Case File XML format.
    /// </summary>
    internal class XAddress : XElementEntity
    {
        #region Constants

        /// <summary>
        /// The County and State tags back the CountyOrRegion and StateOrProvince properties.
        /// Renaming the properties does not change the tags.
        /// </summary>
        private const string Line1ElementName = "Line1";
        private const string Line2ElementName = "Line2";
        private const string CityElementName = "City";
        private const string CountyElementName = "County";
        private const string StateElementName = "State";
        private const string CountryElementName = "Country";
        private const string PostalCodeElementName = "PostalCode";

        #endregion Constants

        #region Fields

        // <Line1> sub element
        private readonly XStringElementEntity _line1;

        // <Line2> sub element
        private readonly XStringElementEntity _line2;

        // <City> sub element
        private readonly XStringElementEntity _city;

        // <County> sub element
        private readonly XStringElementEntity _countyOrRegion;

        // <State> sub element
        private readonly XStringElementEntity _stateOrProvince;

        // <Country> sub element
        private readonly XStringElementEntity _country;

        // <PostalCode> sub element
        private readonly XStringElementEntity _postalCode;

        #endregion Fields

        /// <summary>
        /// Constructor used to make an <see cref="XAddress"/> from a specific <see cref="XElement"/>.
        /// </summary>
        /// <param name="element"><see cref="XElement"/> to process.</param>
        public XAddress(XElement element) : base(element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Each part is optional. A missing child gives an empty value with the default tag.
            _line1 = XmlHelper.GetOptionalStringElement(element, Line1ElementName);
            _line2 = XmlHelper.GetOptionalStringElement(element, Line2ElementName);
            _city = XmlHelper.GetOptionalStringElement(element, CityElementName);
            _countyOrRegion = XmlHelper.GetOptionalStringElement(element, CountyElementName);
            _stateOrProvince = XmlHelper.GetOptionalStringElement(element, StateElementName);
            _country = XmlHelper.GetOptionalStringElement(element, CountryElementName);
            _postalCode = XmlHelper.GetOptionalStringElement(element, PostalCodeElementName);
        }

        /// <summary>
        /// Constructor used to make an empty <see cref="XAddress"/> with the specified name.
        /// </summary>
        /// <param name="elementName">Name of the XML element represented by the specific instance of this class.</param>
        /// <see cref="IXEntity.ElementName"/>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="elementName"/> is null.</exception>
        public XAddress(XName elementName) : base(elementName)
        {
            // Every part starts empty, so IsEmpty is true until Synchronize sets a value.
            _line1 = new XStringElementEntity(Line1ElementName);
            _line2 = new XStringElementEntity(Line2ElementName);
            _city = new XStringElementEntity(CityElementName);
            _countyOrRegion = new XStringElementEntity(CountyElementName);
            _stateOrProvince = new XStringElementEntity(StateElementName);
            _country = new XStringElementEntity(CountryElementName);
            _postalCode = new XStringElementEntity(PostalCodeElementName);
        }

        /// <summary>
        /// Line 1 of the Address
        /// </summary>
        public string Line1
        {
            get { return _line1.Value; }
            // The setters are private, so address values change only through Synchronize.
            private set { _line1.Value = value; }
        }

        /// <summary>
        /// Line 2 of the Address
        /// </summary>
        public string Line2
        {
            get { return _line2.Value; }
            private set { _line2.Value = value; }
        }

        /// <summary>
        /// City associated with this address
        /// </summary>
        public string City
        {
            get { return _city.Value; }
            private set { _city.Value = value; }
        }

        /// <summary>
        /// County associated with this address
        /// </summary>
        public string CountyOrRegion
        {
            get { return _countyOrRegion.Value; }
            private set { _countyOrRegion.Value = value; }
        }

        /// <summary>
        /// State associated with this address
        /// </summary>
        public string StateOrProvince
        {
            get { return _stateOrProvince.Value; }
            private set { _stateOrProvince.Value = value; }
        }

        /// <summary>
        /// Country associated with this address
        /// </summary>
        public string Country
        {
            get { return _country.Value; }
            private set { _country.Value = value; }
        }

        /// <summary>
        /// Postal code associated with this address
        /// </summary>
        public string PostalCode
        {
            get { return _postalCode.Value; }
            private set { _postalCode.Value = value; }
        }

        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // Address contents entirely comprised of sub elements.  We have no
                // attributes.
                bool isEmpty = true;

                // The address is empty only when all seven parts are. A single filled part, for
                // example PostalCode alone, makes the whole element non-empty.
                isEmpty &= _line1.IsEmpty;
                isEmpty &= _line2.IsEmpty;
                isEmpty &= _city.IsEmpty;
                isEmpty &= _countyOrRegion.IsEmpty;
                isEmpty &= _stateOrProvince.IsEmpty;
                isEmpty &= _country.IsEmpty;
                isEmpty &= _postalCode.IsEmpty;

                return isEmpty;
            }
        }

        /// <summary>
        /// <see cref="IXElementEntity.ToXmlElement"/>
        /// </summary>
        public override XElement ToXmlElement()
        {
            var element = new XElement(ElementName);

            // Parts are written in this fixed order: Line1, Line2, City, County, State, Country,
            // PostalCode.
            XmlHelper.AddOptionalElement(element, _line1);
            XmlHelper.AddOptionalElement(element, _line2);
            XmlHelper.AddOptionalElement(element, _city);
            XmlHelper.AddOptionalElement(element, _countyOrRegion);
            XmlHelper.AddOptionalElement(element, _stateOrProvince);
            XmlHelper.AddOptionalElement(element, _country);
            XmlHelper.AddOptionalElement(element, _postalCode);

            return element;
        }



        /// <summary>
        /// Configures this instance with the data from a specific <see cref="IAddressEntity"/> value
        /// </summary>
        /// <param name="addressEntity"><see cref="IAddressEntity"/> to use to configure this instance.</param>
        internal void Synchronize(IAddressEntity addressEntity)
        {
            // Every part is overwritten, so a blank or null field on the entity clears the value
            // that was read. Null becomes an empty string.
            Line1 = addressEntity.Line1;
            Line2 = addressEntity.Line2;
            City = addressEntity.City;
            CountyOrRegion = addressEntity.CountyOrRegion;
            StateOrProvince = addressEntity.StateOrProvince;
            Country = addressEntity.Country;
            PostalCode = addressEntity.PostalCode;
        }
    }
}
