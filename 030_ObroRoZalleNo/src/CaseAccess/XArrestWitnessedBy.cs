/*
 * Converts the arrest-witness choice between a NonRemovableSelectionItemId value and the text of
 * an XML attribute, in both directions. A new instance starts at None. One built from an existing
 * attribute parses that attribute's text. ToXmlAttribute writes the current Value back under the
 * same attribute name.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XArrestWitnessedBy : XAttributeEntity
    {
        private const string XmlArrestWitnessedByNone = "None";
        private const string XmlArrestWitnessedByBystander = "Bystander";
        private const string XmlArrestWitnessedByEMS = "EMS";
        private const string XmlArrestWitnessedByOther = "Other";

        public XArrestWitnessedBy(XName attributeName)
            : base(attributeName)
        {
            Value = NonRemovableSelectionItemId.None;
        }

        public XArrestWitnessedBy(XAttribute attribute)
            : base(attribute)
        {
            // A null attribute is rejected here, before its text is parsed.
            if (attribute == null) throw new ArgumentNullException("attribute");

            Value = ParseValue(attribute.Value);
        }

        /// <summary>
        /// Only four enum values are mapped; any other value throws ArgumentOutOfRangeException.
        /// None is written as "Other", not as "None", because the string "None" belongs to
        /// ArrestWitnessedByNone. So None becomes "Other", which ParseValue turns back into None.
        /// </summary>
        private static string ValueToXmlString(NonRemovableSelectionItemId value)
        {
            switch (value)
            {
                case NonRemovableSelectionItemId.ArrestWitnessedByBystander:
                    return XmlArrestWitnessedByBystander;
                case NonRemovableSelectionItemId.ArrestWitnessedByEMSPersonnel:
                    return XmlArrestWitnessedByEMS;
                case NonRemovableSelectionItemId.ArrestWitnessedByNone:
                    return XmlArrestWitnessedByNone;
                case NonRemovableSelectionItemId.None:
                    return XmlArrestWitnessedByOther;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Matches the attribute text exactly, so case matters. "Other" and the empty string both
        /// read as None. Any other text, such as "other" in lower case, raises CaseXmlException
        /// with the text put into the message using the invariant culture.
        /// </summary>
        private static NonRemovableSelectionItemId ParseValue(string s)
        {
            switch (s)
            {
                case XmlArrestWitnessedByNone:
                    return NonRemovableSelectionItemId.ArrestWitnessedByNone;
                case XmlArrestWitnessedByBystander:
                    return NonRemovableSelectionItemId.ArrestWitnessedByBystander;
                case XmlArrestWitnessedByEMS:
                    return NonRemovableSelectionItemId.ArrestWitnessedByEMSPersonnel;
                case XmlArrestWitnessedByOther:
                case "":	// So older dlls do not fail
                    return NonRemovableSelectionItemId.None;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlArrestWitnessedBy, s));
            }
        }

        public NonRemovableSelectionItemId Value { get; set; }
        /// <summary>
        /// Always false, so an owner that wants to leave this attribute out has to judge emptiness
        /// from Value itself.
        /// </summary>
        public override bool IsEmpty { get { return false; } }

        public override XAttribute ToXmlAttribute()
        {
            return new XAttribute(AttributeName, ValueToXmlString(Value));
        }
    }
}
