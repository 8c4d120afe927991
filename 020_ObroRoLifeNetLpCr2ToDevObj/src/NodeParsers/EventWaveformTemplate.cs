/*
 * Holds one waveform template definition read from an Event element: the eventid attribute, the
 * optional variable flag, and the sample counts before and after the event. The parsed values are
 * exposed through properties with private setters for whoever runs the parse.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers
{
    /// <summary>
    /// Parses the following section:
    /// <Event eventid="DefibCharge">
    ///    <NumberOfSamplesPrior>300</NumberOfSamplesPrior> 
    ///    <NumberofSamplesPost>200</NumberofSamplesPost> 
    /// </Event>
    /// </summary>
    internal class EventWaveformTemplate : XmlNodeParser
    {
        public EventId EventId { get; private set; }

        public bool Variable { get; private set; }

        public uint NumberOfSamplesPrior { get; private set; }

        public uint NumberofSamplesPost { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
             Justification = "Its the job of the caller to ensure valid xml reader")]
        protected override void ParseAttributes(XmlReader xmlReader)
        {
            EventId = StringToEnumConverter.ToEventId(xmlReader["eventid"]);
            // The variable attribute is optional; when it is absent, Variable stays false.
            if (xmlReader.MoveToAttribute("variable"))
            {
                Variable = xmlReader.ReadContentAsBoolean();
                // Moves the reader back from the attribute to the element, so the child elements
                // are parsed from the element itself.
                xmlReader.MoveToElement();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
             Justification = "Its the job of the caller to ensure valid xml reader")]
        protected override bool ParseElement(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "NumberOfSamplesPrior":
                    // Read as a long and narrowed to uint.
                    NumberOfSamplesPrior = (uint)xmlReader.ReadElementContentAsLong();
                    return true;
                // The name has a lowercase "of" and must match exactly; "NumberOfSamplesPost"
                // would fall through to the default case and not be read.
                case "NumberofSamplesPost":
                    NumberofSamplesPost = (uint)xmlReader.ReadElementContentAsLong();
                    return true;
                default:
                    return false;
            }
        }
    }
}
