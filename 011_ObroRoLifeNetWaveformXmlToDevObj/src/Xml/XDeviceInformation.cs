/*
 * Picks the device model, serial number and application software revision out of a device
 * information element.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObroRo.ConverterBase;
using ObroRo.LifeNetWaveformXmlToDevObj.Resources;

namespace ObroRo.LifeNetWaveformXmlToDevObj.Xml
{
    class XDeviceInformation
    {
        public XDeviceInformation(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            Model = (string)element.GetRequiredElement("Model");
            SerialNumber = (string)element.GetRequiredElement("SerialNumber");
            // Takes the first Module under Software, at any depth, whose id attribute is "APP",
            // and formats it as "PartNumber Version", e.g. "X1 2.0". With no such module the
            // revision is null, and a missing child comes out as an empty part of the string.
            SoftwareRevision = element.GetRequiredElement("Software").Descendants("Module").Where((item) => (string)item.Attribute("id") == "APP").Select((item) => String.Format(CultureInfo.InvariantCulture, "{0} {1}", (string)item.Element("PartNumber"), (string)item.Element("Version"))).FirstOrDefault();
        }

        public string Model { get; private set; }

        public string SerialNumber { get; private set; }

        public string SoftwareRevision { get; private set; }
    }
}
