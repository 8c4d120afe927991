using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ZalleNo.Exceptions;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// A base class for incident event serializer classes.
    /// </summary>
    internal abstract class IncidentEventSerializer
    {
        /// <summary>
        /// Loads the incident event from an event element.
        /// </summary>
        /// <param name="eventElement">The element to load incident event from.</param>
        internal abstract void Load(XElement eventElement);

        /// <summary>
        /// Serializes an incident event into an XML element.
        /// </summary>
        /// <returns>The XML element containing the serialized incident event.</returns>
        internal abstract XElement Serialize();

        /// <summary>
        /// Constructs an instance of a serializer for specified incident event.
        /// </summary>
        /// <param name="incidentEvent">The incident event to handle.</param>
        /// <param name="elementName">The XML element name for the serializer class.</param>
        protected IncidentEventSerializer(XIncidentEvent incidentEvent, XName elementName)
        {
            // Each subclass handles one XML category and passes in its own data element name.
            if (incidentEvent == null)
            {
                throw new ArgumentNullException("incidentEvent");
            }
            IncidentEvent = incidentEvent;
            ElementName = elementName;
        }

        /// <summary>
        /// Creates an instance of the proper incident event serializer class for the specified incident event.
        /// </summary>
        /// <param name="incidentEvent">The incident event for which a serializer class is created.</param>
        /// <returns>An instance of proper serializer class for the event type of specified incident event.</returns>
        internal static IncidentEventSerializer CreateSerializer(XIncidentEvent incidentEvent)
        {
            // The category depends only on the event type. Only GenericIncidentEvent and
            // CallReceipt have serializers; any other category throws CaseXmlException naming it.
            EventXmlCategory xmlCategory = XmlEventHelper.GetXmlCategory(incidentEvent.Type);

            switch (XmlEventHelper.GetXmlCategory(incidentEvent.Type))
            {
                case EventXmlCategory.GenericIncidentEvent:
                    return new GenericIncidentEventSerializer(incidentEvent);
                case EventXmlCategory.CallReceipt:
                    return new CallReceiptSerializer(incidentEvent);
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.CannotCreateSerializerForCategory, xmlCategory));
            }
        }

        /// <summary>
        /// Gets the name XML element name for the serializer class.
        /// </summary>
        internal XName ElementName { get; private set; }

        /// <summary>
        /// Gets the incident event handled by the serializer object.
        /// </summary>
        protected XIncidentEvent IncidentEvent { get; private set; }
    }
}
