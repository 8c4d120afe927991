/*
 * Timestamp element whose date-time may be absent, kept as a nullable value.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XOptionalTimeStamp : XTimeStampBase
    {
        public XOptionalTimeStamp(XName elementName) : base(elementName)
        {
            DateTime = null;
        }

        public XOptionalTimeStamp(XElement element) : base(element)
        {
            XElement dateTimeElement = XmlHelper.GetRequiredElement(element, DateTimeElementName);
            // A null result from ParseValue is kept as null, whereas XTimeStamp falls back to the
            // default date.
            DateTime = ParseValue(dateTimeElement.Value);
        }

        public DateTime? DateTime { get; set; }

        public override bool IsEmpty
        {
            get { return (DateTime == null); }
        }

        public override XElement ToXmlElement()
        {
            XElement res = new XElement(ElementName);
            // With no value the date-time child is still written, but with no content.
            res.Add(new XElement(DateTimeElementName,
                DateTime != null ? DateTime.Value.ToString(DateTimeFormats[0], CultureInfo.InvariantCulture) : null));
            if (!IsBiasEmpty())
            {
                res.Add(BiasToXmlElement());
            }
            return res;
        }
    }
}
