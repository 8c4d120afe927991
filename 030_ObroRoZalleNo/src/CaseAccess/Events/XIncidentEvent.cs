using System;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;
using System.Xml.Linq;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    ///     A class to serialize incident events.
    /// </summary>
    /// <remarks>
    ///         <replacement>
    ///                 <block name="XMLSchemaInfo">
    /// <dt>Schema</dt>
    /// <dd>
    ///     <ul>
    ///         <item>
    ///             <node path="/x:IncidentEvent" />
    ///         </item>
    ///     </ul>
    /// </dd>
    ///                 </block>
    ///         </replacement>
    /// </remarks>
    internal class XIncidentEvent : XEvent
    {
        /// <summary>
        /// Chosen from the event type during construction and never replaced afterwards.
        /// </summary>
        readonly IncidentEventSerializer _eventDataSerializer;

        /// <summary>
        /// Creates an XIncidentEvent from an event.
        /// </summary>
        /// <param name="incident">The parent incident.</param>
        /// <param name="type">The event type.</param>
        public XIncidentEvent(XIncident incident, EventType type)
            : base(type)
        {
            if (incident == null)
            {
                throw new ArgumentNullException("incident");
            }
            // Incident must be assigned before the serializer is created and loaded, because the
            // generic serializer looks up responders through it.
            Incident = incident;
            _eventDataSerializer = IncidentEventSerializer.CreateSerializer(this);
            // A new event starts with an empty time stamp.
            Time = new XTimeStamp(TimeStampElement);
        }

        /// <summary>
        /// Creates a new instance from its XML representation.
        /// </summary>
        /// <param name="element">XML element containing event data.</param>
        /// <param name="incident">The parent incident.</param>
        public XIncidentEvent(XElement element, XIncident incident) : base(element)
        {
            if (incident == null)
            {
                throw new ArgumentNullException("incident");
            }
            Incident = incident;
            _eventDataSerializer = IncidentEventSerializer.CreateSerializer(this);

            // Data is loaded before the time stamp; the shown serializers read responders and
            // their own data element, not the time.
            _eventDataSerializer.Load(element);
            Time = new XTimeStamp(XmlHelper.GetRequiredElement(element, TimeStampElement));
        }

        /// <summary>
        /// Gets or sets the responder number for the responder associated with this event.
        /// </summary>
        public ResponderNumber ResponderNumber { get; internal set; }

        /// <summary>
        /// Gets the incident owning this incident event.
        /// </summary>
        public XIncident Incident { get; private set; }

        /// <summary>
        /// Gets an object representing the time stamp.
        /// </summary>
        public XTimeStamp Time { get; private set; }

        /// <summary>
        /// Serializes the event to an XML element.
        /// </summary>
        public override XElement ToXmlElement()
        {
            XElement rootElement = base.ToXmlElement();
            // The serializer's data element follows whatever the base element already contains.
            rootElement.Add(_eventDataSerializer.Serialize());
            return rootElement;
        }

        /// <summary>
        /// Synchronizes the XIncidentEvent object with an IIncidentEventEntity object.
        /// </summary>
        internal void Synchronize(IIncidentEventEntity incidentEvent)
        {
            if (incidentEvent == null)
            {
                throw new ArgumentNullException("incidentEvent");
            }

            // The entity must also implement IEntityWithId or the cast throws
            // InvalidCastException. Only Id, time and responder are copied; the event type is left
            // unchanged.
            Id = (ReferencingEntityId)((IEntityWithId)incidentEvent).Id;
            Time.DateTime = incidentEvent.DateTime;
            ResponderNumber = incidentEvent.ResponderNumber;
        }

        /// <summary>
        /// Gets a value indicating whether time is empty.
        /// </summary>
        protected override bool IsTimeEmpty()
        {
            return Time.IsEmpty;
        }

        /// <summary>
        /// Converts the time to an XML element.
        /// </summary>
        protected override XElement TimeToXmlElement()
        {
            return Time.ToXmlElement();
        }
    }
}
