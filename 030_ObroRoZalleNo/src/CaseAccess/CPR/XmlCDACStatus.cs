/*
 * Wraps a CDACStatus value as an XML attribute. The name-only constructor starts at NotProcessed.
 * The other constructor parses the attribute text with Enum.Parse, which is case-sensitive and
 * also accepts numeric or comma-joined names, and rewraps any parse failure in a CaseXmlException
 * that carries the bad text. IsEmpty is always false, and ToXmlAttribute writes the enum name
 * back.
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
    internal class XmlCDACStatus : XAttributeEntity
    {
        public XmlCDACStatus(XName attributeName)
            : base(attributeName)
        {
            Value = CDACStatus.NotProcessed;
        }

        public XmlCDACStatus(XAttribute attribute)
            : base (attribute)
        {
            try
            {
                // A number that matches no defined member parses without error, so an out-of-range
                // value can land in Value.
                Value = (CDACStatus)Enum.Parse(typeof(CDACStatus), attribute.Value);
            }
            catch (Exception exception)
            {
                throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture,
                                                         NonLocalizableStrings.InvalidCDACStatus,
                                                         attribute.Value),
                                           exception);
            }
        }

        public CDACStatus Value { get; set; }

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
