/*
 * Wraps a VDACStatus value as an XML attribute in the same way as the CDAC wrapper. The name-only
 * constructor starts at NotProcessed. The attribute constructor parses the text with
 * case-sensitive Enum.Parse and turns any failure into a CaseXmlException that carries the text.
 * IsEmpty is always false, and output is the enum name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    internal class XmlVDACStatus : XAttributeEntity
    {
        public XmlVDACStatus(XName attributeName)
            : base(attributeName)
        {
            Value = VDACStatus.NotProcessed;
        }

        public XmlVDACStatus(XAttribute attribute)
            : base (attribute)
        {
            try
            {
                // Numeric strings are accepted too, even ones matching no defined member.
                Value = (VDACStatus)Enum.Parse(typeof(VDACStatus), attribute.Value);
            }
            catch (Exception exception)
            {
                throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidVDACStatus, attribute.Value), exception);
            }
        }

        public VDACStatus Value { get; set; }

        public override bool IsEmpty
        {
            get { return false; }
        }

        public override XAttribute ToXmlAttribute()
        {
            return new XAttribute(AttributeName, Value.ToString());
        }
    }
}
