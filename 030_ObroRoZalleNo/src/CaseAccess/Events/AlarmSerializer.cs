namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes an <see cref="Alarm"/> event.
    /// </summary>
    internal sealed class AlarmSerializer : CaseEventSerializer
    {
        private const string DataElementName = "Alarm";
        private const string ValueElement = "Value";
        private const string LeadIdElement = "LabelID";
        /// <summary>
        /// The event values that hold the alarm code and the lead differ by alarm kind, so the
        /// caller supplies them instead of fixed constants.
        /// </summary>
        private readonly EventValue _alarmValue;
        private readonly EventValue _leadValue;


        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        /// <param name="alarmValue">The <see cref="EventValue"/> that contains the alarm code.</param>
        /// <param name="leadValue">An optional <see cref="EventValue"/> that contains the impacted lead.</param>
        public AlarmSerializer(
            XCaseEvent caseEvent,
            EventValue alarmValue,
            EventValue leadValue = EventValue.EventValue_End)
            : base(caseEvent, DataElementName)
        {
            _alarmValue = alarmValue;
            // EventValue_End, the constructor's default, is the "no lead" marker. With it, LabelID
            // is neither read nor written.
            _leadValue = leadValue;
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
            // Value is required on load and is written with 0 as the default.
            LoadRequiredIntValue(dataElement, ValueElement, _alarmValue);
            // LabelID is optional; it is read, when present, only when a lead value was supplied.
            if (_leadValue != EventValue.EventValue_End && dataElement.Element(LeadIdElement) != null)
            {
                LoadRequiredIntValue(dataElement, LeadIdElement, _leadValue);
            }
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
            AddRequiredValueElement(dataElement, ValueElement, _alarmValue, 0);
            if (_leadValue != EventValue.EventValue_End)
            {
                AddOptionalValueElement(dataElement, LeadIdElement, _leadValue);
            }

            return dataElement;
        }
    }
}
