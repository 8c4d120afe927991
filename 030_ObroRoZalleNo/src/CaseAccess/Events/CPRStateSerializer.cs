/*
 * Converts CPR state event values to and from the "CPRState" XML element. Load takes the CPRState
 * child of the event element and fills CaseEvent.Values from it in this order: device data, then
 * age and airway, then the three per-interval numbers, then the provider. Age and airway go
 * through the XCprAge and XCprAirway wrappers, which turn the XML into enums; each enum is stored
 * as an int event value. Serialize writes the same pieces in the same order. When the case event
 * has no age or airway value, it writes a fallback and logs an error instead of stopping.
 */
namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;
    using CodeStatDataModel.Entities.Enumerations;

    /// <summary>
    /// Serializes a <see cref="CPRState">.
    /// </summary>
    internal class CPRStateSerializer : CaseEventSerializer
    {
        private const string DataElementName = "CPRState";
        private const string AgeElement = "Age";
        private const string AirwayElement = "Airway";
        private const string CompressionsPerIntervalElement = "CompressionsPerCPRInterval";
        private const string VentilationsPerIntervalElement = "VentilationsPerCPRInterval";
        private const string VentPauseDurationElement = "VentPauseDuration";


        /// <summary>
        /// Initializes a new instance of the <see cref="CPRStateSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public CPRStateSerializer(XCaseEvent caseEvent)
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
            // All reads below use this CPRState child, not eventElement itself.
            XElement dataElement = XmlHelper.GetRequiredElement(eventElement, ElementName);

            LoadDeviceData(dataElement);

            // XCprAge parses the Age element into a CPRMetronomeAge, and its numeric value is
            // stored as CPRState_Age. For example, Adult is stored as (int)CPRMetronomeAge.Adult,
            // and Serialize casts that int back to the enum.
            XCprAge cprAge = new XCprAge(XmlHelper.GetRequiredElement(dataElement, AgeElement));
            XEventValue cprAgeValue = CaseEvent.Values.CreateNew(EventValue.CPRState_Age);
            cprAgeValue.IntValue = (int)cprAge.Age;

            // Airway is stored the same way as age, as the int value of the parsed
            // CPRMetronomeAirway under CPRState_Airway.
            XCprAirway cprAirway = new XCprAirway(XmlHelper.GetRequiredElement(dataElement, AirwayElement));
            XEventValue cprAirwayValue = CaseEvent.Values.CreateNew(EventValue.CPRState_Airway);
            cprAirwayValue.IntValue = (int)cprAirway.Airway;

            // Compressions, ventilations and ventilation pause duration are each read into their
            // own CPRState_* event value.
            LoadRequiredIntValue(dataElement, CompressionsPerIntervalElement, EventValue.CPRState_CompPerInterval);
            LoadRequiredIntValue(dataElement, VentilationsPerIntervalElement, EventValue.CPRState_VentPerInterval);
            LoadRequiredIntValue(dataElement, VentPauseDurationElement, EventValue.CPRState_VentPauseDuration);

            // The provider is read last here, but the elements are looked up by name from
            // dataElement, not read in sequence.
            LoadProvider(dataElement);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            SerializeDeviceData(dataElement);

            // Adult is the fallback age when the event has no age value.
            XCprAge age = new XCprAge(AgeElement, CPRMetronomeAge.Adult);
            // The value is read only when the key is present, and its int is cast straight back to
            // CPRMetronomeAge.
            if (CaseEvent.Values.ContainsKey(EventValue.CPRState_Age))
            {
                age.Age = (CPRMetronomeAge)CaseEvent.Values[EventValue.CPRState_Age].IntValue;
            }
            else
            {
                // An absent age is logged as an error through the application-wide event logging
                // service. The message is formatted with the invariant culture from the event
                // value key and the case event type. Serialization then continues with Adult.
                CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<CSS.ToolBox.ServiceLocator.Abstract.IEventLoggingService>().EventLogger
                    .LogError(
                    string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        Resources.NonLocalizableStrings.RequiredEventValueMissing,
                        EventValue.CPRState_Age,
                        CaseEvent.Type));
            }
            // Age is written as a child element, which is where Load looks for it by name.
            dataElement.Add(age.ToXmlElement());

            // NoAirway is the fallback airway. A missing airway is handled the same way as
            // a missing age.
            XCprAirway airway = new XCprAirway(AirwayElement, CPRMetronomeAirway.NoAirway);
            // The airway takes the same path as age, with NoAirway as the value written when the
            // key is absent.
            if (CaseEvent.Values.ContainsKey(EventValue.CPRState_Airway))
            {
                airway.Airway = (CPRMetronomeAirway)CaseEvent.Values[EventValue.CPRState_Airway].IntValue;
            }
            else
            {
                CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<CSS.ToolBox.ServiceLocator.Abstract.IEventLoggingService>().EventLogger
                    .LogError(
                    string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        Resources.NonLocalizableStrings.RequiredEventValueMissing,
                        EventValue.CPRState_Airway,
                        CaseEvent.Type));
            }
            dataElement.Add(airway.ToXmlElement());

            // The three counts are written with 0 passed as their default value.
            AddRequiredValueElement(dataElement, CompressionsPerIntervalElement, EventValue.CPRState_CompPerInterval, 0);
            AddRequiredValueElement(dataElement, VentilationsPerIntervalElement, EventValue.CPRState_VentPerInterval, 0);
            AddRequiredValueElement(dataElement, VentPauseDurationElement, EventValue.CPRState_VentPauseDuration, 0);
            // The provider element is added after the counts, so it is the last child.
            AddProviderElement(dataElement);

            return dataElement;
        }
    }
}
