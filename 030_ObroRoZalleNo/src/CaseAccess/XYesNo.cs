/*
 * Nullable boolean stored as an XML attribute with the text Yes or No, where null means empty.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XYesNo : XAttributeEntity
    {
        private const string YesValue = "Yes";
        private const string NoValue = "No";

        public XYesNo(XName attributeName, bool value)
            : base(attributeName)
        {
            Value = value;
        }

        /// <summary>
        /// Creates an empty value; ToXmlAttribute throws until a value is set.
        /// </summary>
        public XYesNo(XName attributeName)
            : base(attributeName)
        {
            Value = null;
        }

        public XYesNo(XAttribute attribute)
            : base(attribute)
        {
            // Matching is exact and case-sensitive: "yes", "YES" or an empty string raise
            // CaseXmlException.
            switch (attribute.Value)
            {
                case YesValue:
                    Value = true;
                    break;
                case NoValue:
                    Value = false;
                    break;
                default:
                    throw new CaseXmlException(string.Format(
                        CultureInfo.CurrentUICulture, NonLocalizableStrings.InvalidXmlYesNoValue, attribute.Value));
            }
        }

        /// <summary>
        /// Setting null makes the attribute empty again.
        /// </summary>
        public bool? Value { get; set; }
        
        public override bool IsEmpty
        {
            get { return (Value == null); }
        }

        /// <summary>
        /// Callers must check IsEmpty first; a null value has no text to write and throws
        /// InvalidOperationException.
        /// </summary>
        public override XAttribute ToXmlAttribute()
        {
            if (Value == null)
            {
                throw new InvalidOperationException(NonLocalizableStrings.CannontSerializeEmptyYesNoValue);
            }
            return new XAttribute(AttributeName, Value.Value ? YesValue : NoValue);
        }
    }
}
