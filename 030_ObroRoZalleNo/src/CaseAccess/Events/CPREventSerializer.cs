namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="CPREvent">.
    /// </summary>
    internal class CPREventSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Carries device data, provider and a required Text.
        /// </summary>
        private const string DataElementName = "CPREvent";
        private const string TextElement = "Text";


        /// <summary>
        /// Initializes a new instance of the <see cref="CPREventSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public CPREventSerializer(XCaseEvent caseEvent)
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
            // Text is read as required, so an element without it cannot be loaded.
            LoadRequiredStringValue(dataElement, TextElement, EventValue.String0500);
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
            // Text is always written, with an empty string as the default, so saved output passes
            // the required read in Load.
            AddRequiredValueElement(dataElement, TextElement, EventValue.String0500, string.Empty);
            return dataElement;
        }
    }
}
