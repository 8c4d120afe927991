namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Linq;
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="enteredShock">.
    /// </summary>
    internal class EnteredShockSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Unlike Shock, this element has no waveform attribute and no sequence number. It carries
        /// only the energy, provider and device data.
        /// </summary>
        private const string DataElementName = "EnteredShock";
        private const string EnergyValueElement = "EnergyValue";


        /// <summary>
        /// Initializes a new instance of the <see cref="EnteredShockSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public EnteredShockSerializer(XCaseEvent caseEvent)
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
            // All existing values are cleared before anything is loaded. The provider and device
            // data loads run afterwards, so the clear cannot remove what they add.
            CaseEvent.Values.Clear();
            // EnergyValue is required, is parsed as an integer and is stored as EnergyMeasured.
            var energyElement = new XIntElementEntity(XmlHelper.GetRequiredElement(dataElement, EnergyValueElement));
            XEventValue value = CaseEvent.Values.CreateNew(EventValue.EnergyMeasured);
            value.IntValue = energyElement.Value;
            
            LoadProvider(dataElement);
            LoadDeviceData(dataElement);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            // Energy is always written, with 0 passed as the default.
            AddRequiredValueElement(dataElement, EnergyValueElement, EventValue.EnergyMeasured, 0);
            AddProviderElement(dataElement);
            SerializeDeviceData(dataElement);
            return dataElement;
        }
    }
}
