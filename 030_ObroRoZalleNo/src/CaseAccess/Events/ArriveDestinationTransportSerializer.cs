namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="ArriveDestinationTransport"> event.
    /// </summary>
    internal class ArriveDestinationTransportSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Round-trips an ArriveDestinationTransport element holding the provider and an optional
        /// Destination string.
        /// </summary>
        private const string DataElementName = "ArriveDestinationTransport";
        private const string DestinationElement = "Destination";


        /// <summary>
        /// Initializes a new instance of the <see cref="ArriveDestinationTransportSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public ArriveDestinationTransportSerializer(XCaseEvent caseEvent)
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
            LoadProvider(dataElement);
            // This maps to EventValue.Destination. Transmit stores its own Destination element as
            // TransmissionDestination, so the two must not be swapped.
            LoadOptionalStringValue(dataElement, DestinationElement, EventValue.Destination);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            AddProviderElement(dataElement);
            // Destination is optional, so an event without one still serializes.
            AddOptionalValueElement(dataElement, DestinationElement, EventValue.Destination);
            return dataElement;
        }
    }
}
