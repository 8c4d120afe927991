/*
 * Integer value stored as one XML attribute, parsed with the invariant culture and written back as
 * a number.
 */
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XIntAttributeEntity : XAttributeEntity
    {
        public XIntAttributeEntity(XName attributeName, int value = default(int))
            : base(attributeName)
        {
            Value = value;
        }

        public XIntAttributeEntity(XAttribute attribute)
            :base(attribute)
        {
            int intVal;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign but no
            // thousands separators or decimals, so "12.5" or "1,000" raise CaseXmlException.
            if (!int.TryParse(attribute.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out intVal))
            {
                throw new CaseXmlException(string.Format(CultureInfo.CurrentUICulture, NonLocalizableStrings.InvalidXmlNumberFormat, attribute.Value));
            }
            Value = intVal;
        }

        public int Value { get; set; }

        /// <summary>
        /// Zero counts as empty, so a real value of 0 cannot be told apart from an unset one.
        /// </summary>
        public override bool IsEmpty
        {
            get { return (Value == default(int)); }
        }

        public override XAttribute ToXmlAttribute()
        {
            return new XAttribute(AttributeName, Value);
        }
    }
}
