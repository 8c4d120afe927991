namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;

    /// <summary>
    /// Serializes a GenericDeviceEvent.
    /// </summary>
    internal class GenericDeviceEventSerializer : CaseEventSerializer
    {
        /// <summary>
        /// This is internal rather than private, so other types in the assembly can use this
        /// element name.
        /// </summary>
        internal const string DataElementName = "GenericDeviceEvent";


        /// <summary>
        /// Initializes a new instance of the <see cref="GenericDeviceEventSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public GenericDeviceEventSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName)
        {
        }


        /// <summary>
        /// Loads the data for the specialized event from the specialized event
        /// <see cref="XElement"/>.
        /// </summary>
        /// <param name="eventElement">The specialized event <see cref="XElement"/>.</param>
        internal override void Load(XElement eventElement)
        {
            XElement dataElement = XmlHelper.GetRequiredElement(eventElement, ElementName);
            LoadDeviceData(dataElement);
            LoadProvider(dataElement);
            LoadValues(dataElement);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            SerializeDeviceData(dataElement);
            AddProviderElement(dataElement);
            // Besides device data and provider, the event's values are written through
            // AddValueElements.
            AddValueElements(dataElement);
            return dataElement;
        }
    }
}
