namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="DeviceAnnotation">.
    /// </summary>
    internal class DeviceAnnotationSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Uses the same layout as UserAnnotation, plus an optional DisableEventBehavior flag.
        /// </summary>
        private const string DataElementName = "DeviceAnnotation";
        private const string TextElement = "Text";
        private const string DisableEventBehaviorElement = "DisableEventBehavior";


        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceAnnotationSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public DeviceAnnotationSerializer(XCaseEvent caseEvent)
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
            // Text is required when loading.
            LoadRequiredStringValue(dataElement, TextElement, EventValue.String0500);
            // DisableEventBehavior is optional and is read as a boolean.
            LoadOptionalBooleanValue(dataElement, DisableEventBehaviorElement, EventValue.Boolean0501);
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
            // Text is always written, empty if the value is missing, so the output passes the
            // required read in Load.
            AddRequiredValueElement(dataElement, TextElement, EventValue.String0500, string.Empty);
            // The element is omitted when the event has no DisableEventBehavior value.
            AddOptionalValueElement(
                dataElement,
                DisableEventBehaviorElement,
                EventValue.Boolean0501);
            return dataElement;
        }
    }
}
