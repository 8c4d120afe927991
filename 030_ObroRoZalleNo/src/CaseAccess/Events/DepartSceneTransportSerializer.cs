namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="DepartSceneTransport"> event.
    /// </summary>
    internal class DepartSceneTransportSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Round-trips a DepartSceneTransport element holding the provider and an optional
        /// VehicleID.
        /// </summary>
        private const string DataElementName = "DepartSceneTransport";
        private const string VehicleIdElement = "VehicleID";


        /// <summary>
        /// Initializes a new instance of the <see cref="DepartSceneTransportSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public DepartSceneTransportSerializer(XCaseEvent caseEvent)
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
            // Load and Serialize handle the same children in the same order: provider first, then
            // VehicleID.
            XElement dataElement = XmlHelper.GetRequiredElement(eventElement, ElementName);
            LoadProvider(dataElement);
            LoadOptionalStringValue(dataElement, VehicleIdElement, EventValue.VehicleID);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            AddProviderElement(dataElement);
            // VehicleID is optional, so an event without that value still serializes.
            AddOptionalValueElement(dataElement, VehicleIdElement, EventValue.VehicleID);
            return dataElement;
        }
    }
}
