using System;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// <see cref="XElementEntity"/> subclass for <see cref="System.DateTime"/> elements
    /// in a Case File element.
    /// </summary>
    internal class XBirthDate : XElementEntity
    {
        private const string TimestampElementName = "TimeStamp";

        // <TimeStamp> sub element
        private readonly XOptionalTimeStamp _dateTime;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="elementName">Name of the XML element represented by the specific instance of this class.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="elementName"/> is null.</exception>
        public XBirthDate(XName elementName) : base(elementName)
        {
            // A new birth date starts with an empty timestamp, so IsEmpty is true until DateTime
            // is set.
            _dateTime = new XOptionalTimeStamp(TimestampElementName);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="element"><see cref="XElement"/> specifying the xml element to create this instance for.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="element"/> is null.</exception>
        public XBirthDate(XElement element) : base(element)
        {
            // Once a BirthDate element exists, its TimeStamp child is required. XPatient falls
            // back to an empty instance only when BirthDate itself is missing.
            _dateTime = new XOptionalTimeStamp(XmlHelper.GetRequiredElement(element, TimestampElementName));
        }

        /// <summary>
        /// <see cref="DateTime"/> value associated with this element.
        /// </summary>
        public DateTime? DateTime
        {
            get { return _dateTime.DateTime; }
            set { _dateTime.DateTime = value; }
        }

        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public override bool IsEmpty
        {
            // This is empty exactly when the timestamp is empty.
            get { return _dateTime.IsEmpty; }
        }

        /// <summary>
        /// <see cref="IXElementEntity.ToXmlElement"/>
        /// </summary>
        public override XElement ToXmlElement()
        {
            var element = new XElement(ElementName);
            // The TimeStamp child is added unconditionally. Skipping an empty birth date is left
            // to the caller.
            element.Add(_dateTime.ToXmlElement());

            return element;
        }
    }
}
