using System.Linq;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Events;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Links an event to a responder through the vehicle ID recorded in its data element.
    /// </summary>
    internal sealed class GenericIncidentEventSerializer : IncidentEventSerializer
    {
        /// <summary>
        /// XML element name for incident generic incident data.
        /// </summary>
        const string DataElementName = "GenericIncidentEvent";

        /// <summary>
        /// XML element name for the vehicle ID.
        /// </summary>
        const string VehicleIdElement = "VehicleID";

        /// <summary>
        /// Creates a serializer for generic incident events.
        /// </summary>
        /// <param name="incidentEvent">The event handled by this serializer class.</param>
        public GenericIncidentEventSerializer(XIncidentEvent incidentEvent)
            : base(incidentEvent, DataElementName)
        { }

        /// <summary>
        /// Loads the incident event from an event element.
        /// </summary>
        /// <param name="eventElement">The element to load incident event from.</param>
        internal override void Load(XElement eventElement)
        {
            XResponder responder;
            XElement dataElement = XmlHelper.GetRequiredElement(eventElement, DataElementName);
            XElement vehicleId = dataElement.Element(VehicleIdElement);
            // A missing VehicleID element and an empty one are treated the same.
            if (vehicleId != null && !string.IsNullOrEmpty(vehicleId.Value))
            {
                // The first responder whose VehicleId matches exactly, case-sensitive, is taken.
                responder = IncidentEvent.Incident.Responders.FirstOrDefault(x => x.VehicleId == vehicleId.Value);
            }
            else
            {
                // Missing VehicleId: use the responder without a vehicle ID.
                responder = IncidentEvent.Incident.Responders.FirstOrDefault(x => x.VehicleId == string.Empty);
            }
            // When no responder matches, ResponderNumber is left as it was.
            if (responder != null)
            {
                IncidentEvent.ResponderNumber = responder.Number;
            }
            
        }

        /// <summary>
        /// Serializes an incident event into an XML element.
        /// </summary>
        /// <returns>The XML element containing the serialized incident event.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);

            XResponder responder;
            // VehicleID is written only when the event has a defined responder that still exists
            // in the incident; otherwise the data element stays empty. An empty ID loads back as
            // the responder without a vehicle ID.
            if (IncidentEvent.ResponderNumber != ResponderNumber.Unspecified &&  
                IncidentEvent.Incident.Responders.TryGetValue(IncidentEvent.ResponderNumber, out responder))
            {
                dataElement.Add(new XElement(VehicleIdElement, responder.VehicleId));
            }
            return dataElement;
        }
    }

    /// <summary>
    /// Call receipts carry no data, but the empty CallReceipt element is still written and read.
    /// </summary>
    internal sealed class CallReceiptSerializer : IncidentEventSerializer
    {
        /// <summary>
        /// XML element name for incident call receipt data.
        /// </summary>
        const string DataElementName = "CallReceipt";

        /// <summary>
        /// Creates a serializer for call receipts.
        /// </summary>
        /// <param name="incidentEvent">The event handled by this serializer class.</param>
        public CallReceiptSerializer(XIncidentEvent incidentEvent)
            : base(incidentEvent, DataElementName)
        { }

        /// <summary>
        /// Loads the incident event from an event element.
        /// </summary>
        /// <param name="eventElement">The element to load incident event from.</param>
        internal override void Load(XElement eventElement)
        {
            // Do nothing, since call receipt do not have any event data
        }

        /// <summary>
        /// Serializes an incident event into an XML element.
        /// </summary>
        /// <returns>The XML element containing the serialized incident event.</returns>
        internal override XElement Serialize()
        {
            return new XElement(ElementName);
        }
    }
}
