using System;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// <see cref="XElementEntity"/> subclass for <see cref="string"/> elements
    /// in a Case File element.
    /// </summary>
    internal class XStringElementEntity : XElementEntity
    {
        /// <summary>
        /// Backing store for <see cref="Value"/> property.
        /// </summary>
        private string _value;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="elementName">Name of the XML element represented by the specific instance of this class.</param>
        /// <param name="value">Initial value to store in this instance.  If null,
        /// an empty string is used.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="elementName"/> is null.</exception>
        public XStringElementEntity(XName elementName, string value)
            : base(elementName)
        {
            // Null is stored as an empty string, so Value never returns null and IsEmpty treats
            // null and "" alike.
            _value = value ?? string.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="elementName">Name of the XML element represented by the specific instance of this class.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="elementName"/> is null.</exception>
        public XStringElementEntity(XName elementName) : this(elementName, string.Empty)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="element"><see cref="XElement"/> specifying the xml element to create this instance for.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="element"/> is null.</exception>
        public XStringElementEntity(XElement element) : base(element)
        {
            // Note: from here forward the object is considered initialized and other methods
            // are available for use.
            _value = element.Value;
        }

        /// <summary>
        /// <see cref="string"/> associated with this element.
        /// </summary>
        public string Value
        {
            get { return _value; }
            // Same rule as the constructor: null becomes an empty string.
            set { _value = value ?? string.Empty; }
        }

        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public override bool IsEmpty
        {
            // Whitespace counts as content. A value of " " is not empty.
            get { return string.IsNullOrEmpty(_value); }
        }

        /// <summary>
        /// <see cref="IXElementEntity.ToXmlElement"/>
        /// </summary>
        public override XElement ToXmlElement()
        {
            // An element is always produced, even for an empty value. Callers that want to omit
            // empty parts must check IsEmpty themselves.
            return new XElement(ElementName, Value);
        }
    }
}
