namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="SequencedEvent">.
    /// </summary>
    internal class SequencedEventSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Carries device data, provider and a required SequenceNumber.
        /// </summary>
        private const string DataElementName = "SequencedEvent";
        private const string SequenceNumberElement = "SequenceNumber";


        /// <summary>
        /// Initializes a new instance of the <see cref="SequencedEventSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public SequencedEventSerializer(XCaseEvent caseEvent)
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
            // SequenceNumber must be present and must parse as an integer.
            LoadRequiredIntValue(dataElement, SequenceNumberElement, EventValue.SequenceNumber);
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
            // SequenceNumber is always written, with 0 as the default, so the required read in
            // Load can succeed on saved output.
            AddRequiredValueElement(dataElement, SequenceNumberElement, EventValue.SequenceNumber, 0);
            return dataElement;
        }
    }
}
