/*
 * Timestamp element with a non-nullable date-time, where the default DateTime value stands for
 * empty.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XTimeStamp : XTimeStampBase
    {
        public XTimeStamp(XName elementName) : base(elementName)
        {
        }

        public XTimeStamp(XElement element) : base(element)
        {
            XElement dateTimeElement = XmlHelper.GetRequiredElement(element, DateTimeElementName);
            // A null parse result becomes default(DateTime), which IsEmpty then reports as empty.
            DateTime = ParseValue(dateTimeElement.Value) ?? default(DateTime);
        }

        public DateTime DateTime { get; set; }

        public override bool IsEmpty
        {
            get { return (DateTime == default(DateTime)); }
        }

        public override XElement ToXmlElement()
        {
            XElement res = new XElement(ElementName);
            // The date-time child is always written, even when empty, using the first entry of
            // DateTimeFormats; the bias element is added only when it is not empty.
            res.Add(new XElement(DateTimeElementName, DateTime.ToString(DateTimeFormats[0], CultureInfo.InvariantCulture)));
            if (!IsBiasEmpty())
            {
                res.Add(BiasToXmlElement());
            }

            return res;
        }
    }
}
