namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System;
    using System.Xml.Linq;

    /// <summary>
    /// Serializes a <see cref="GenericCaseEvent">.
    /// </summary>
    internal class GenericCaseEventSerializer : CaseEventSerializer
    {
        /// <summary>
        /// Only the provider id is carried. The element name "GenericCaseEvent" goes straight to
        /// the base constructor instead of being held in a constant.
        /// </summary>
        private const string ProviderIdElement = "ProviderID";


        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCaseEventSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public GenericCaseEventSerializer(XCaseEvent caseEvent)
            : base(caseEvent, "GenericCaseEvent")
        {
        }


        /// <summary>
        /// Loads the data for the specialized event from the specialized event
        /// <see cref="XElement"/>.
        /// </summary>
        /// <param name="eventElement">The specialized event <see cref="XElement"/>.</param>
        internal override void Load(XElement eventElement)
        {
            // This serializer checks for a null element itself. The other serializers here pass it
            // on unchecked.
            if (eventElement == null)
            {
                throw new ArgumentNullException("eventElement");
            }

            XElement dataElement = XmlHelper.GetRequiredElement(eventElement, ElementName);
            // ProviderID is optional. A missing element loads as an empty string, never null.
            XElement providerIdElement = dataElement.Element(ProviderIdElement);
            CaseEvent.ProviderId = (providerIdElement == null) ? string.Empty : providerIdElement.Value;
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);

            // A null id and an empty id both omit the element, so either one reloads as an empty
            // string.
            if (!string.IsNullOrEmpty(CaseEvent.ProviderId))
            {
                dataElement.Add(new XElement(ProviderIdElement, CaseEvent.ProviderId));
            }

            return dataElement;
        }
    }
}
