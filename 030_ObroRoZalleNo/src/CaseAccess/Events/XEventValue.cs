using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    ///     A class to serialize event values.
    /// </summary>
    /// <remarks>
    ///         <replacement>
    ///                 <block name="XMLSchemaInfo">
    /// <dt>Schema</dt>
    /// <dd>
    ///     <node path="/x:EventValue" />
    /// </dd>
    ///                 </block>
    ///         </replacement>
    /// </remarks>
    internal class XEventValue : XElementEntity
    {
        /// <summary>
        ///     XML element name for objects of this type.
        /// </summary>
        internal const string XmlElementName = "EventValue";

        /// <summary>
        ///     Attribute name specifying EventValue type.
        /// </summary>
        const string ValueTypeAttribute = "ValueType";

        /// <summary>
        ///     Element name for element holding the value.
        /// </summary>
        const string ValueElement = "Value";

        /// <summary>
        /// Fixed once the value type is accepted; its DataType decides which typed accessor may be
        /// used and which XML form is read and written.
        /// </summary>
        readonly IEventValueEntityTemplate _template;
        /// <summary>
        /// Holds a boxed int, bool or string that matches _template.DataType; only the constructors
        /// and the type-checked setters assign it.
        /// </summary>
        object _value;

        /// <summary>
        ///     Creates an XML event value from an event value type.
        /// </summary>
        /// <param name="valueType">
        ///     Event value type.
        /// </param>
        /// <param name="parentEvent">
        ///     Parent event.
        /// </param>
        public XEventValue(EventValue valueType, XCaseEvent parentEvent) : base(XmlElementName)
        {
            if (parentEvent == null)
            {
                throw new ArgumentNullException("parentEvent");
            }

            // Rejects value types the parent event's template does not list, so GetValueTemplate
            // below always has an entry to return.
            if (!parentEvent.Template.Values.Contains(valueType))
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ValueIsNotAllowedForEvent, valueType, parentEvent.Type));
            }

            Type = valueType;
            _template = parentEvent.Template.GetValueTemplate(valueType);
            // Each data type starts at a default (0, false or an empty string), so a new value can
            // be read or serialized before anything is set.
            switch (_template.DataType)
            {
                case EventValueDataType.Int32:
                    _value = 0;
                    break;
                case EventValueDataType.Boolean:
                    _value = false;
                    break;
                case EventValueDataType.String:
                    _value = string.Empty;
                    break;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownValueType, _template.DataType));
            }
        }

        /// <summary>
        ///     Creates an XML event value from an XML element.
        /// </summary>
        /// <param name="element">
        ///     The XML element from which the XML event value must be built.
        /// </param>
        /// <param name="parentEvent">
        ///     Parent event.
        /// </param>
        public XEventValue(XElement element, XCaseEvent parentEvent) : base(element)
        {
            if (parentEvent == null)
            {
                throw new ArgumentNullException("parentEvent");
            }

            // The ValueType attribute is required and read as an integer code; any integer casts
            // to EventValue, and the template check below decides whether it is accepted.
            XIntAttributeEntity valueTypeAttribute = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(element, ValueTypeAttribute));
            EventValue valueType = (EventValue)valueTypeAttribute.Value;
            if (!parentEvent.Template.Values.Contains(valueType))
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ValueIsNotAllowedForEvent, valueType, parentEvent.Type));
            }

            Type = valueType;
            _template = parentEvent.Template.GetValueTemplate(valueType);
            XElement valueElement = XmlHelper.GetRequiredElement(element, ValueElement);
            switch (_template.DataType)
            {
                case EventValueDataType.Int32:
                    // LINQ to XML conversions parse schema text: "true", "false", "1" and "0" for
                    // booleans. Text that does not parse throws FormatException, not
                    // CaseXmlException.
                    _value = (int)valueElement;
                    break;
                case EventValueDataType.Boolean:
                    _value = (bool)valueElement;
                    break;
                case EventValueDataType.String:
                    // The raw element text is kept as is; an element with no content gives an
                    // empty string.
                    _value = valueElement.Value;
                    break;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownValueType, _template.DataType));
            }
        }

        /// <summary>
        ///     Gets the event value type.
        /// </summary>
        public EventValue Type { get; private set; }

        /// <summary>
        ///     Gets or sets an Int32 value.
        /// </summary>
        public int IntValue
        {
            get
            {
                // Every typed accessor checks the template's data type first, so reading
                // BooleanValue on an Int32 value raises CaseXmlException instead of an invalid
                // cast.
                CheckForTypeMismatch(EventValueDataType.Int32);
                return (int)_value;
            }

            set
            {
                CheckForTypeMismatch(EventValueDataType.Int32);
                _value = value;
            }
        }

        /// <summary>
        ///     Gets or sets a string value.
        /// </summary>
        public string StringValue
        {
            get
            {
                CheckForTypeMismatch(EventValueDataType.String);
                return (string)_value;
            }

            set
            {
                CheckForTypeMismatch(EventValueDataType.String);
                _value = value;
            }
        }
        /// <summary>
        ///     Gets or sets a boolean value.
        /// </summary>
        public bool BooleanValue
        {
            get
            {
                CheckForTypeMismatch(EventValueDataType.Boolean);
                return (bool)_value;
            }

            set
            {
                CheckForTypeMismatch(EventValueDataType.Boolean);
                _value = value;
            }
        }

        /// <summary>
        ///     Converts the value to a string.
        /// </summary>
        public override string ToString()
        {
            // Booleans render as "1" or "0", not "True" or "False". Other types use the invariant
            // culture, so -5 is always "-5" whatever the locale.
            if (_template.DataType == EventValueDataType.Boolean)
            {
                return (bool)_value ? "1" : "0";
            }
            return Convert.ToString(_value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Synchronizes the XEventValue object with an IEventValueEntity object.
        /// </summary>
        internal void Synchronize(IEventValueEntity valueEntity)
        {
            if (valueEntity == null)
            {
                throw new ArgumentNullException("valueEntity");
            }
            // Only the value type must match; the data type used below comes from this object's
            // template, not from the entity.
            if (valueEntity.Type != Type)
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.EventValueTypeMismatch, Type, valueEntity.Type));
            }

            switch (_template.DataType)
            {
                case EventValueDataType.Int32:
                    // This goes through the typed setters, so the data type check runs again.
                    IntValue = valueEntity.ValueInt32Raw;
                    break;
                case EventValueDataType.Boolean:
                    BooleanValue = valueEntity.ValueBoolean;
                    break;
                case EventValueDataType.String:
                    StringValue = valueEntity.ValueString;
                    break;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownValueType, _template.DataType));
            }
        }

        /// <summary>
        ///     Checks if value type is the same as the expected type.
        /// </summary>
        /// <param name="type">
        ///     Type to check against.
        /// </param>
        /// <remarks>
        /// Throws a CaseXmlException if types are different.
        /// </remarks>
        void CheckForTypeMismatch(EventValueDataType type)
        {
            if (_template.DataType != type)
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.EventValueDataTypeMismatch, _template.DataType, type));
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the entity is empty.
        /// </summary>
        public override bool IsEmpty
        {
            // Always non-empty, so a value element is written even when it still holds its
            // default.
            get { return false; }
        }

        public override XElement ToXmlElement()
        {
            XElement rootElement = new XElement(ElementName);
            // The type is written as its integer code, the form the XML constructor parses back.
            rootElement.Add(new XAttribute(ValueTypeAttribute, (int)Type));
            switch (_template.DataType)
            {
                case EventValueDataType.Int32:
                    rootElement.Add(new XElement(ValueElement, IntValue));
                    break;
                case EventValueDataType.Boolean:
                    // The boolean is written as "true" or "false", not the "1" or "0" that
                    // ToString gives; both forms read back through the bool conversion.
                    rootElement.Add(new XElement(ValueElement, BooleanValue));
                    break;
                case EventValueDataType.String:
                    rootElement.Add(new XElement(ValueElement, StringValue));
                    break;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownValueType, _template.DataType));
            }
            return rootElement;
        }
    }
}
