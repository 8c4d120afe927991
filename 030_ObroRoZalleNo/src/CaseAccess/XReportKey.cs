using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    ///     A class to serialize report keys.
    /// </summary>
    /// <remarks>
    ///         <replacement>
    ///                 <block name="XMLSchemaInfo">
    /// <dt>Schema</dt>
    /// <dd>
    ///     <node path="/x:RptKey" />
    /// </dd>
    ///                 </block>
    ///         </replacement>
    /// </remarks>
    internal class XReportKey : XIntElementEntity
    {
        /// <summary>
        /// XML element name for report keys.
        /// </summary>
        internal const string XmlElementName = "RptKey";

        /// <summary>
        /// XML attribute name value indicating whether key is primary.
        /// </summary>
        const string PrimaryAttribute = "Primary";

        /// <summary>
        /// Indicates whether the key is a primary key.
        /// </summary>
        readonly XYesNo _isPrimary;

        /// <summary>
        /// Creates a report key from specified key value.
        /// </summary>
        /// <param name="key">The key value.</param>
        /// <param name="isPrimary">Flag indicating whether key is primary.</param>
        public XReportKey(int key, bool isPrimary) : base(XmlElementName)
        {
            // The Primary flag object always exists, so IsPrimary and ToXmlElement need no null
            // check.
            _isPrimary = new XYesNo(PrimaryAttribute, isPrimary);
            Value = key;
        }

        /// <summary>
        /// Converts a report key from its XML representation.
        /// </summary>
        /// <param name="element">The XML element containing the report key.</param>
        public XReportKey(XElement element) : base(element)
        {
            XAttribute attribute = element.Attribute(PrimaryAttribute);
            // A missing Primary attribute means the key is not primary.
            _isPrimary = (attribute == null) ? new XYesNo(PrimaryAttribute, false) : new XYesNo(attribute);
        }

        /// <summary>
        /// If true the key is a primary report key.
        /// </summary>
        public bool IsPrimary
        {
            get
            {
                // A flag without a value reads as false.
                return (_isPrimary.Value ?? false);
            }

            set
            {
                _isPrimary.Value = value;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is empty.
        /// </summary>
        public override bool IsEmpty
        {
            // Empty only when both the key value and the Primary flag are empty.
            get { return base.IsEmpty && _isPrimary.IsEmpty; }
        }

        /// <summary>
        ///     Converts the XReportKey object to an XML element.
        /// </summary>
        public override XElement ToXmlElement()
        {
            XElement reportKeyElement = base.ToXmlElement();
            // Primary is written as an attribute on the key element, the form the XML constructor
            // reads back.
            reportKeyElement.Add(_isPrimary.ToXmlAttribute());
            return reportKeyElement;
        }
    }
}
