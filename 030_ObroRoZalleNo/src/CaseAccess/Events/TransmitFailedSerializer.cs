namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="TransmitFailed">.
    /// </summary>
    internal class TransmitFailedSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Carries an optional Code string plus device data and provider.
        /// </summary>
        private const string DataElementName = "TransmitFailed";
        private const string CodeElement = "Code";


        /// <summary>
        /// Initializes a new instance of the <see cref="TransmitFailedSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public TransmitFailedSerializer(XCaseEvent caseEvent)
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
            // Code is optional, so a failure record without it still loads.
            LoadOptionalStringValue(dataElement, CodeElement, EventValue.TransmissionDestination);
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
            // Code is written before device data and provider, in the same order Transmit uses.
            AddOptionalValueElement(dataElement, CodeElement, EventValue.TransmissionDestination);
            SerializeDeviceData(dataElement);
            AddProviderElement(dataElement);
            return dataElement;
        }
    }
}
