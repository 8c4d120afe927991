using System;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Class that maps to an xml element in the Case File XML format.
    /// </summary>
    internal class XPersonName : XElementEntity
    {
        private const string FirstNameElementName = "First";
        private const string MiddleNameElementName = "Middle";
        private const string LastNameElementName = "Last";

        // <First> sub element
        private readonly XStringElementEntity _first;

        // <Middle> sub element
        private readonly XStringElementEntity _middle;

        // <Last> sub element
        private readonly XStringElementEntity _last;

        /// <summary>
        /// Constructor used to make an <see cref="XPersonName"/> from a specific <see cref="XElement"/>.
        /// </summary>
        /// <remarks>
        /// This constructor is required to make this class
        /// a valid <see cref="XElementEntity"/> subclass.
        /// </remarks>
        /// <param name="element"><see cref="XElement"/> to process.</param>
        public XPersonName(XElement element) : base(element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Each name part is optional. A missing child gives an empty value with the default
            // tag.
            _first = XmlHelper.GetOptionalStringElement(element, FirstNameElementName);
            _middle = XmlHelper.GetOptionalStringElement(element, MiddleNameElementName);
            _last = XmlHelper.GetOptionalStringElement(element, LastNameElementName);
        }

        /// <summary>
        /// Constructor used to make an empty <see cref="XPersonName"/> with the specified <paramref name="elementName"/>.
        /// </summary>
        /// <remarks>
        /// This constructor is required to make this class
        /// a valid <see cref="XElementEntity"/> subclass.
        /// </remarks>
        /// <param name="elementName">Name of the XML element represented by the specific instance of this class.</param>
        /// <see cref="IXEntity.ElementName"/>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="elementName"/> is null.</exception>
        public XPersonName(XName elementName) :base(elementName)
        {
            // All three parts start empty, so IsEmpty is true until Synchronize sets a value.
            _first = new XStringElementEntity(FirstNameElementName);
            _middle = new XStringElementEntity(MiddleNameElementName);
            _last = new XStringElementEntity(LastNameElementName);
        }

        /// <summary>
        /// First name property
        /// </summary>
        public string First
        {
            // The setters are private, so name values change only through Synchronize.
            get { return _first.Value; }
            private set { _first.Value = value; }
        }


        /// <summary>
        /// Middle name property.
        /// </summary>
        public string Middle
        {
            get { return _middle.Value; }
            private set { _middle.Value = value; }
        }

        /// <summary>
        /// Last name property
        /// </summary>
        public string Last
        {
            get { return _last.Value; }
            private set { _last.Value = value; }
        }


        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // PersonName contents entirely comprised of sub elements.  We have no
                // attributes.
                bool isEmpty = true;

                // The name is empty only when First, Middle and Last are all empty. A last name
                // alone makes the element non-empty.
                isEmpty &= _first.IsEmpty;
                isEmpty &= _middle.IsEmpty;
                isEmpty &= _last.IsEmpty;

                return isEmpty;
            }
        }

        /// <summary>
        /// <see cref="IXElementEntity.ToXmlElement"/>
        /// </summary>
        public override XElement ToXmlElement()
        {
            var element = new XElement(ElementName);

            // Parts are written in the order First, Middle, Last.
            XmlHelper.AddOptionalElement(element, _first);
            XmlHelper.AddOptionalElement(element, _middle);
            XmlHelper.AddOptionalElement(element, _last);

            return element;
        }


        /// <summary>
        /// Configures this instance with the data from a specific <see cref="IPersonNameEntity"/> value
        /// </summary>
        /// <param name="personEntity"><see cref="IPersonNameEntity"/> to use to configure this instance.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="personEntity"/> is null.</exception>
        internal void Synchronize(IPersonNameEntity personEntity)
        {
            // A null entity is rejected before any part is touched, so the name is never left
            // partly updated.
            if (personEntity == null)
            {
                throw new ArgumentNullException("personEntity");
            }

            // All three parts are overwritten, and a null name part is stored as an empty string.
            First = personEntity.FirstName;
            Middle = personEntity.MiddleName;
            Last = personEntity.LastName;
        }
    }
}
