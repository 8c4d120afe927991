namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Serializes a <see cref="Procedure"/> event.
    /// </summary>
    internal class ProcedureSerializer : CaseEventSerializer
    {
        private const string DataElementName = "Procedure";
        /// <summary>
        /// The AttemptCount element maps to the CPRProcedureAttemptCount value.
        /// </summary>
        private const string AttemptCountElement = "AttemptCount";


        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public ProcedureSerializer(XCaseEvent caseEvent)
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
            // AttemptCount is optional and is parsed as an integer.
            LoadOptionalIntValue(dataElement, AttemptCountElement, EventValue.CPRProcedureAttemptCount);
            LoadDeviceData(dataElement);
            LoadProvider(dataElement);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);
            // AttemptCount is written first, ahead of device data and provider. An event without
            // an attempt count omits the element.
            AddOptionalValueElement(dataElement, AttemptCountElement, EventValue.CPRProcedureAttemptCount);
            SerializeDeviceData(dataElement);
            AddProviderElement(dataElement);
            return dataElement;
        }
    }
}
