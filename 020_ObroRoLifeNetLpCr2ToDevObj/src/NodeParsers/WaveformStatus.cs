using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers
{
    /// <summary>
    /// This WaveformStatus node gets stowed in the PatientRecordEventList node and
    /// contains paddle-id, energy level and optionally indicates the
    /// marker that should be stored in device object
    /// This class is the parsing class for the WaveformStatus node
    /// </summary>
    class WaveformStatus : XmlNodeParser
    {
        private readonly CompletePatientRecord _parentCompletePatientRecord;

        public WaveformStatus(CompletePatientRecord completePatientRecord)
        {
            _parentCompletePatientRecord = completePatientRecord;
        }

        /// <summary>
        /// All of this node's data is in its attributes, and each node adds exactly one event to
        /// the parent record, with -1 as the last argument. long.Parse throws if samplenumber is
        /// missing or not numeric, and ProcessFile wraps that in a ConverterException.
        /// </summary>
        protected override void ParseAttributes(XmlReader xmlReader)
        {            
            var paddleID = StringToEnumConverter.ToLeadsType(xmlReader["leadtype"]);
            var marker = StringToEnumConverter.ToEventTypeWaveformMarker(xmlReader["marker"]);
            var sampleNumber = long.Parse(xmlReader["samplenumber"]);

            _parentCompletePatientRecord.AddEvent(marker, paddleID, sampleNumber, -1);
        }

        /// <summary>
        /// Returning false marks every child element as unhandled.
        /// </summary>
        protected override bool ParseElement(XmlReader xmlReader)
        {            
            // There are no subelements for this node
            return false;
        }
    }
}
