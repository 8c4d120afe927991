namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="Transmit">.
    /// </summary>
    internal class TransmitSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Carries an optional Destination string plus device data and provider.
        /// </summary>
        private const string DataElementName = "Transmit";
        private const string DestinationElement = "Destination";


        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public TransmitSerializer(XCaseEvent caseEvent)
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
            // The Destination element is stored as TransmissionDestination, not as the Destination
            // value that ArriveDestinationTransport uses.
            LoadOptionalStringValue(dataElement, DestinationElement, EventValue.TransmissionDestination);
            LoadDeviceData(dataElement);
            LoadProvider(dataElement);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            // Destination is optional, so an event without one still serializes.
            AddOptionalValueElement(dataElement, DestinationElement, EventValue.TransmissionDestination);
            SerializeDeviceData(dataElement);
            AddProviderElement(dataElement);
            return dataElement;
        }
    }
}
