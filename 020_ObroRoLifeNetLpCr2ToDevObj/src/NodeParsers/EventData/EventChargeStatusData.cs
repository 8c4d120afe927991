/*
 * Parses a charge status node into events created through the parent Event. A ChargeEvent child
 * creates the charge event, and TargetEnergy adds the shock energy to that same event. An
 * Impedance child gets a separate complex impedance event of its own.
 */
using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData.Common;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
    /// <summary>
    /// Parses ChargeStatusData node.
    /// </summary>
    internal class EventChargeStatusData : XmlNodeParser
    {
        private readonly Event _parentEvent;

        /// <summary>
        /// Set only by a ChargeEvent child, so a TargetEnergy child must come after one in the XML.
        /// </summary>
        private IEvent _event;


        public EventChargeStatusData(Event parentEvent)
        {
            _parentEvent = parentEvent;
        }


        protected override bool ParseElement(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "ChargeEvent":
                    {
                        // An unknown charge token throws FormatException before any event is
                        // added.
                        _event = _parentEvent.AddEvent(xmlReader.ReadElementContentAsString().ToEventTypeChargeEvent(), false);
                        return true;
                    }

                case "TargetEnergy":
                    {
                        var energy = new Energy();
                        energy.Parse(xmlReader);
                        // Units must be "joule", and the energy is narrowed to a short for the
                        // event value.
                        _event.AddValue(EventValue.ShockEnergy, (short)energy.Value);
                        return true;
                    }

                case "Impedance":
                    {
                        // The impedance is attached to a new event, not to _event, and is always
                        // tagged ChargeInitiated, whatever charge token was read.
                        var impedance = new ImpedanceComplex(_parentEvent.AddEvent(ObroRo.Interop.LifenetInterfaceDefs.EventType.ImpedanceAssessmentComplex, true),
                            ImpedanceMeasurementType.ChargeInitiated);
                        impedance.Parse(xmlReader);
                        return true;
                    }
            }

            return false;
        }
    }
}
