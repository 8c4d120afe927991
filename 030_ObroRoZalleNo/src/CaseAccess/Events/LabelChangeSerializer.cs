namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="LabelChange"/> event.
    /// </summary>
    internal sealed class LabelChangeSerializer : CaseEventSerializer
    {
        private const string DataElementName = "LabelChange";
        private const string ChannelElement = "ChannelID";
        private const string LeadIdElement = "LabelID";
        /// <summary>
        /// The caller chooses which event values hold the channel and the lead, so one serializer
        /// serves different label-change kinds.
        /// </summary>
        private readonly EventValue _channelValue;
        private readonly EventValue _leadValue;


        /// <summary>
        /// Initializes a new instance of the <see cref="LabelChangeSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        /// <param name="channelValue">The <see cref="EventValue"/> that contains the changed channel.</param>
        /// <param name="leadValue">The <see cref="EventValue"/> that contains the lead that has been changed.</param>
        public LabelChangeSerializer(XCaseEvent caseEvent, EventValue channelValue, EventValue leadValue)
            : base(caseEvent, DataElementName)
        {
            _channelValue = channelValue;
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
            // The lead is read from the LabelID element. Both LabelID and ChannelID are required
            // integers.
            LoadRequiredIntValue(dataElement, LeadIdElement, _leadValue);
            LoadRequiredIntValue(dataElement, ChannelElement, _channelValue);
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
            // Both are always written, with 0 as the default, so saved output passes the required
            // reads in Load.
            AddRequiredValueElement(dataElement, LeadIdElement, _leadValue, 0);
            AddRequiredValueElement(dataElement, ChannelElement, _channelValue, 0);
            AddProviderElement(dataElement);
            return dataElement;
        }
    }
}
