/*
 * Creates two events up front, one Impedance event and one leads-status event, and fills them from
 * the Status, ElectrodeID and Impedance children. The Status text is used twice: once for the
 * status event's type and once for the impedance measurement type, which the Impedance handler
 * reads later.
 */
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData.Common;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData
{
	internal class EventPadsStatusData : XmlNodeParser
	{
		private readonly IEvent _impedanceEvent;
		private readonly IEvent _leadsStatusEvent;

        /// <summary>
        /// Set by Status and read by Impedance, so an Impedance element that comes before Status
        /// gets the enum's default measurement type.
        /// </summary>
        private ImpedanceMeasurementType _impedanceMeasurementType;

        public EventPadsStatusData(Event parentEvent)
        {
            _impedanceEvent    = parentEvent.AddEvent(EventType.Impedance, false);
            _leadsStatusEvent  = parentEvent.AddEvent(EventType.Unknown, false);
        }

        /// <summary>
        /// Holds the helper for the last Impedance element parsed; it is null until one is read.
        /// </summary>
        public ImpedanceComplex Impedance { get; private set; }

		protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
			    case "Status":
					string padsStatus = xmlReader.ReadElementContentAsString();
					_leadsStatusEvent.Type = StringToEnumConverter.ToEventTypePadsStatus(padsStatus);
					// The region number always comes from the QuikCombo paddles lead, whatever the
					// status text says.
					_leadsStatusEvent.AddValue(EventValue.RegionNumber, CompletePatientRecord.GetRegionNumberFromLead(LeadsType.PaddlesQuikCombo254));
					_impedanceMeasurementType = StringToEnumConverter.ToImpedanceMeasurementType(padsStatus);
			        return true;
				case "ElectrodeID":
					_leadsStatusEvent.AddValue(EventValue.ElectrodesId, xmlReader.ReadElementContentAsString());
					return true;
                case "Impedance":
					Impedance = new ImpedanceComplex(_impedanceEvent, _impedanceMeasurementType);
					Impedance.Parse(xmlReader);
                    return true;
				default:
					return false;
			}
		}
	}
}
