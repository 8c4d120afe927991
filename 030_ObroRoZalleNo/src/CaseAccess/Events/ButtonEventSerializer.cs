using System.Xml.Linq;
using ObroRo.Interop.CaseAccess;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer class for ButtonEvent event
    /// </summary>
    internal class ButtonEventSerializer : CaseEventSerializer
    {
        /// <summary>
        /// ButtonEvent and ButtonID are the XML names in saved case data. Changing either changes
        /// what Load expects in existing files.
        /// </summary>
        private const string DataElementName = "ButtonEvent";
        private const string ButtonIdElement = "ButtonID";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public ButtonEventSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName)
        {
        }

        /// <summary>
        /// Method to load data into data ARI object.
        /// </summary>
        /// <param name="eventElement"></param>
        internal override void Load(XElement eventElement)
        {
            // Load reads in the order Serialize writes: device data, provider, then the button id
            // as an integer.
            XElement element = XmlHelper.GetRequiredElement(eventElement, ElementName);
            LoadDeviceData(element);
            LoadProvider(element);
            LoadRequiredIntValue(element, ButtonIdElement, EventValue.BUTTON_ID);
        }

        /// <summary>
        /// Method to serialize the data from ARI object into xml format.
        /// </summary>
        /// <returns>XElement object containing the serialized data.</returns>
        internal override XElement Serialize()
        {
            XElement element = new XElement(ElementName);
            SerializeDeviceData(element);
            AddProviderElement(element);
            // BUTTON_ID must stay the key Load fills, so a loaded button id is written back
            // unchanged.
            AddRequiredValueElement(element, ButtonIdElement, EventValue.BUTTON_ID, 0);
            return element;
        }
    }
}
