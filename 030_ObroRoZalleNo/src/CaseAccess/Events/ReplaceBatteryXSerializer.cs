using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.CaseAccess;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer class for ReplaceBatteryX event
    /// </summary>
    internal class ReplaceBatteryXSerializer : CaseEventSerializer
    {
        private const string DataElementName = "ReplaceBatteryX";
        /// <summary>
        /// The element written and read is BatteryNumber, whatever the constant is called. Saved
        /// case data uses this string, not the constant name.
        /// </summary>
        private const string ButteryNumberElement = "BatteryNumber";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public ReplaceBatteryXSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName)
        {
        }

        /// <summary>
        /// Method to load data into data ARI object.
        /// </summary>
        /// <param name="eventElement"></param>
        internal override void Load(XElement eventElement)
        {
            // Unlike the advisory events, the provider comes before the event's own value here, in
            // both Load and Serialize.
            XElement element = XmlHelper.GetRequiredElement(eventElement, ElementName);
            LoadDeviceData(element);
            LoadProvider(element);
            LoadRequiredIntValue(element, ButteryNumberElement, EventValue.BATTERY_NUMBER);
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
            // The key must match the one Load fills, or the battery number written differs from
            // the one loaded.
            AddRequiredValueElement(element, ButteryNumberElement, EventValue.BATTERY_NUMBER, 1);
            return element;
        }
    }
}
