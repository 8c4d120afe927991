using System;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// This is like a tagged value in CodeXport in that there is a name, explicit value, and an optional label.
    /// </summary>
    internal class XCustomField : XElementEntity
    {
        #region Constants

        /// <summary>
        /// Every child of the patient element with this tag is read as a custom field.
        /// </summary>
        internal const string XmlElementName = "DynaField";

        /// <summary>
        /// Name property is the field name without the page number
        /// </summary>
        private const string NameElementName = "NameG";

        /// <summary>
        /// Label property is the caption.
        /// </summary>
        private const string LabelElementName = "NameL";

        /// <summary>
        /// If the page name is not present this is a custom demographic tag otherwise it is a
        /// page tag such as the DynaFieldEvent1 nodes of the SYSALIOLite files. It takes the 
        /// form Event.n.FieldName.
        /// </summary>
        private const string ValueElementName = "Value";

        #endregion Constants

        /// <summary>
        /// Every public constructor sets this field after the private constructor runs.
        /// </summary>
        private readonly XStringElementEntity _name;

        private readonly XStringElementEntity _label;

        /// <summary>
        /// Explicit value of the tag such as a patient ID number, 
        /// </summary>
        private readonly XStringElementEntity _value;


        #region Constructors

        /// <summary>
        /// Private constuctor.  Used by the public constructors.
        /// </summary>
        private XCustomField(string label) : base(XmlElementName)
        {
            // The label defaults to empty text rather than null. The name is left for the calling
            // constructor to set.
            _label = new XStringElementEntity(LabelElementName) { Value = label ?? string.Empty };
            _value = new XStringElementEntity(ValueElementName);
        }

        /// <summary>
        /// Create a new custom field with the specified converted to 
        /// a CodeXport element name from the <see cref="CustomPatientField"/> value.
        /// </summary>
        public XCustomField(CustomPatientField field, string label) : this(label)
        {
            // NameG holds the field identifier built from the enum value. XPatient maps it back
            // with ToCustomPatientField to key its dictionary.
            _name = new XStringElementEntity(NameElementName) { Value = XmlHelper.ToXmlDynaFieldName(field) };
        }

        /// <summary>
        /// Create a new custom field with the specified converted to 
        /// a CodeXport element name from the <see cref="CustomOutcomeField"/> value.
        /// </summary>
        public XCustomField(CustomOutcomeField field, string label) : this(label)
        {
            _name = new XStringElementEntity(NameElementName) { Value = XmlHelper.ToXmlDynaFieldName(field) };
        }

        /// <summary>
        /// Create a new custom field with the specified converted to 
        /// a CodeXport element name from the <see cref="CustomResponseField"/> value.
        /// </summary>
        public XCustomField(CustomResponseField field, string label) : this(label)
        {
            _name = new XStringElementEntity(NameElementName) { Value = XmlHelper.ToXmlDynaFieldName(field) };
        }

        /// <summary>
        /// Create a new custom field with the specified converted to 
        /// a CodeXport element name from the <see cref="CustomCardiacField"/> value.
        /// </summary>
        public XCustomField(CustomCardiacField field, string label) : this(label)
        {
            _name = new XStringElementEntity(NameElementName) { Value = XmlHelper.ToXmlDynaFieldName(field) };
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="element"><see cref="XElement"/> specifying the xml element to create this instance for.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="element"/> is null.</exception>
        public XCustomField(XElement element)  : base(element)
        {
            // Note: from here forward the object is considered initialized and other methods
            // are available for use.
            _name = new XStringElementEntity(XmlHelper.GetRequiredElement(element, NameElementName));
            // NameG is required. NameL and Value are optional, and a missing one becomes an empty
            // entity with the default tag.
            var labelElement = element.Element(LabelElementName);
            _label = labelElement != null ? new XStringElementEntity(labelElement) : new XStringElementEntity(LabelElementName);
            var valueElement = element.Element(ValueElementName);
            _value = valueElement != null ? new XStringElementEntity(valueElement) : new XStringElementEntity(ValueElementName);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Name of the field.  This is not a localized value but is, instead, a field name.  It identifies the
        /// field data and the field meaning, and is not suitable to display to the user.
        /// </summary>
        public string Name
        {
            get { return _name.Value; }
        }

        /// <summary>
        /// The localized string to be displayed to the user, if any.
        /// </summary>
        public string Label
        {
            get { return _label.Value; }
        }

        /// <summary>
        /// Values go through XStringElementEntity, so setting null stores an empty string.
        /// </summary>
        public string Value
        {
            get { return _value.Value; }
            set { _value.Value = value; }
        }

        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public override bool IsEmpty
        {
            // Emptiness depends only on the value. A field with a name and label but no value
            // counts as empty, and XPatient leaves it out.
            get { return _value.IsEmpty; }
        }

        /// <summary>
        /// <see cref="IXElementEntity.ToXmlElement"/>
        /// </summary>
        public override XElement ToXmlElement()
        {
            var element = new XElement(ElementName);
            // Children are written in the order NameG, NameL, Value. NameG and Value are written
            // even when empty.
            element.Add(_name.ToXmlElement());
            XmlHelper.AddOptionalElement(element, _label);
            element.Add(_value.ToXmlElement());
            return element;
        }

        #endregion Methods
    }
}
