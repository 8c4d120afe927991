namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="UserAnnotation">.
    /// </summary>
    internal class UserAnnotationSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Uses the same layout as CPREvent: device data, provider, then a required Text.
        /// </summary>
        private const string DataElementName = "UserAnnotation";
        private const string TextElement = "Text";


        /// <summary>
        /// Initializes a new instance of the <see cref="UserAnnotationSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public UserAnnotationSerializer(XCaseEvent caseEvent)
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
            // Text must be present when loading.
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
            // Text is always written, falling back to an empty string, so the output can always
            // pass the required read in Load.
            AddRequiredValueElement(dataElement, TextElement, EventValue.String0500, string.Empty);
            return dataElement;
        }
    }
}
