/*
 * Holds the time of sample 0 and the single lead description parsed from a waveform information
 * element.
 */
using System;
using System.Xml.Linq;

namespace ObroRo.LifeNetWaveformXmlToDevObj.Xml
{
    class XWaveformInformation
    {
        public XWaveformInformation(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // The explicit DateTime conversion reads xsd:dateTime text and throws FormatException
            // for anything else.
            Sample0DateTime = (DateTime)element.GetRequiredElement("Sample0DateTime");
            Lead = new XLead(element.GetRequiredElement("Lead"));
        }

        public XLead Lead { get; private set; }

        public DateTime Sample0DateTime { get; private set; }
    }
}
