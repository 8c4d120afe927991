using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.CaseAccess;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for the AccessoryLowBattery event.
    /// </summary>
    internal class AccessoryLowBatterySerializer : CaseEventSerializer
    {
        private const string DataElementName = "AccessoryLowBattery";
        /// <summary>
        /// The XML element is named LowBatteryDetected, not after this constant. Its text is read
        /// as a boolean.
        /// </summary>
        private const string LowBatteryConditionElement = "LowBatteryDetected";
        /// <summary>
        /// AccessoryIdentification is read as an integer, unlike the boolean flag beside it.
        /// </summary>
        private const string AccessoryElement = "AccessoryIdentification";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public AccessoryLowBatterySerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName)
        {
        }

        /// <summary>
        /// Method to load data into data ARI object.
        /// </summary>
        /// <param name="eventElement"></param>
        internal override void Load(XElement eventElement)
        {
            // Load reads in the order Serialize writes: device data, provider, the low-battery
            // flag, then the accessory number.
            XElement element = XmlHelper.GetRequiredElement(eventElement, ElementName);
            LoadDeviceData(element);
            LoadProvider(element);
            LoadRequiredBooleanValue(element, LowBatteryConditionElement, EventValue.LOW_BATTERY_DETECTED);
            LoadRequiredIntValue(element, AccessoryElement, EventValue.ACCESSORY_IDENTIFICATION);
        }

        /// <summary>
        /// Method to serialize the data from ARI object into xml format.
        /// </summary>
        /// <returns>XElement object containing the serialized data.</returns>
        internal override XElement Serialize()
        {
            XElement element = new XElement(ElementName);
            SerializeDeviceData(element);
            AddProviderElement(element);
            // Both values use the same EventValue keys as Load. Otherwise the data written would
            // not match what was loaded.
            AddRequiredValueElement(element, LowBatteryConditionElement, EventValue.LOW_BATTERY_DETECTED, 1);
            AddRequiredValueElement(element, AccessoryElement, EventValue.ACCESSORY_IDENTIFICATION, 1);
            return element;
        }
    }
}
