namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="Medication"/> event.
    /// </summary>
    internal class MedicationSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Carries device data, provider, and optional Dosage and Route strings.
        /// </summary>
        private const string DataElementName = "Medication";
        private const string DosageElement = "Dosage";
        private const string RouteElement = "Route";


        /// <summary>
        /// Initializes a new instance of the <see cref="MedicationSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public MedicationSerializer(XCaseEvent caseEvent)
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
            // Dosage and Route are both optional, so a medication entry with neither still loads.
            LoadOptionalStringValue(dataElement, DosageElement, EventValue.Dosage);
            LoadProvider(dataElement);
            LoadOptionalStringValue(dataElement, RouteElement, EventValue.Route);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            SerializeDeviceData(dataElement);
            // Children are written in the order Load reads them: device data, Dosage, provider,
            // Route.
            AddOptionalValueElement(dataElement, DosageElement, EventValue.Dosage);
            AddProviderElement(dataElement);
            AddOptionalValueElement(dataElement, RouteElement, EventValue.Route);
            return dataElement;
        }
    }
}
