/*
 * Reads impedance measurement nodes into values on an existing native event. The
 * ImpedanceMagnitude constructor tags the event with the measurement type. ParseElement then
 * stores the frequency, remembers the measurement source and writes each resistance as a source
 * byte plus a value in ohms. ImpedanceComplex replaces the value step so that R and X children
 * fill separate value pairs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData.Common
{
    /// <summary>
    /// Utility structure for storing impedance measurement values.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    internal struct Resistance
    {
        /// <summary>
        ///  Resistance units
        /// </summary>
        public ResistanceUnits Units;


        /// <summary>
        /// Resistance value
        /// </summary>
        public int Value;


        /// <summary>
        /// Parses one resistance node.
        /// </summary>
        public void Parse(XmlReader xmlReader)
        {
            // The units attribute must be read first, because ReadElementContentAsInt moves the
            // reader past this element; a missing attribute gives null, which the converter
            // rejects.
            Units = xmlReader["units"].ToResistanceUnit();
            // The value stays in milliohms here; ParseResistance divides it down to ohms.
            Value = xmlReader.ReadElementContentAsInt();
        }
    }


    /// <summary>
    /// Utility structure for storing energy value and units.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    internal struct Energy
    {
        /// <summary>
        /// Only Parse sets these, and it changes the struct in place, so callers create a local
        /// variable, call Parse on it and then read Value.
        /// </summary>
        public EnergyUnit Units { get; private set; }
        public int Value { get; private set; }


        /// <summary>
        /// Parses energy values from xml.
        /// </summary>
        public void Parse(XmlReader xmlReader)
        {
            Units = xmlReader["units"].ToEnergyUnit();
            Value = xmlReader.ReadElementContentAsInt();
        }
    }


    /// <summary>
    /// Base class for impedance nodes.
    /// </summary>
    internal class ImpedanceMagnitude : XmlNodeParser
    {
        /// <summary>
        /// Every value parsed by this class and its subclass is added to this event.
        /// </summary>
        protected readonly IEvent Event;

        /// <summary>
        /// Stays 0 until a MeasurementSource child is read, and ParseResistance writes whatever is
        /// stored then, so a value read before its source is recorded with source 0.
        /// </summary>
        private ImpedanceMeasurementSource _measurementSource = 0;

        /// <summary>
        /// Initializes and stores native event reference.
        /// </summary>
        public ImpedanceMagnitude(IEvent @event, ImpedanceMeasurementType impedanceMeasurementTypeValue)
        {
            Event = @event;
            // The measurement type is stored as a byte before any child is parsed, so the event
            // carries it even if no children follow.
            Event.AddValue(EventValue.ImpDaqSeqNum, (byte)impedanceMeasurementTypeValue);
        }


        /// <summary>
        /// Parses one impedance node.
        /// </summary>
        protected override bool ParseElement(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "MeasurementSource":
                    {
                        // Only "Resistance" or "Vector" is accepted; other text throws
                        // FormatException.
                        _measurementSource = xmlReader.ReadElementContentAsString().ToImpedanceMeasurementSource();
                        return true;
                    }

                case "MeasurementFrequencyHertz":
                    {
                        // The frequency is read as a long and stored on the event as an int.
                        Event.AddValue(EventValue.ImpDaqFreq, (int)xmlReader.ReadElementContentAsLong());
                        return true;
                    }

                case "MeasurementValue":
                    {
                        ParseMeasurementValue(xmlReader);
                        return true;
                    }
            }

            return false;
        }


        /// <summary>
        /// Virtual so ImpedanceComplex can read R and X sub-elements instead; the base reads one
        /// resistance into the magnitude pair.
        /// </summary>
        protected virtual void ParseMeasurementValue(XmlReader xmlReader)
        {
            ParseResistance(xmlReader, EventValue.ImpRsrcMag, EventValue.ImpRsrcMagCali);
        }


        protected void ParseResistance(XmlReader xmlReader, EventValue sourceValue, EventValue measurementValue)
        {
            var resistance = new Resistance();
            resistance.Parse(xmlReader);
            Event.AddValue(sourceValue, (byte)_measurementSource);
            // The cast to float comes before the division to avoid integer division: 51250
            // milliohms gives 51.25 ohms rather than 51.
            float floatValue = (float)resistance.Value / 1000;	// milliohms to ohms conversion
            Event.AddValue(measurementValue, floatValue);
        }
    }


    /// <summary>
    /// Impedance node with resistive (R) and reactive (X) parts.
    /// </summary>
    internal class ImpedanceComplex : ImpedanceMagnitude
    {
        public ImpedanceComplex(IEvent @event, ImpedanceMeasurementType impedanceMeasurementTypeValue)
            : base(@event, impedanceMeasurementTypeValue)
        {
        }


        protected override void ParseMeasurementValue(XmlReader xmlReader)
        {
            // Each child of the value element is handed to ParseImpedance.
            xmlReader.ParseSubelements(ParseImpedance);
        }


        private bool ParseImpedance(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "R":
                    {
                        ParseResistance(xmlReader, EventValue.ImpRsrcMag, EventValue.ImpRsrcMagCali);
                        return true;
                    }

                case "X":
                    {
                        // The reactance goes through the same Resistance parsing and milliohm
                        // conversion, and it is stored with the same remembered source byte.
                        ParseResistance(xmlReader, EventValue.ImpReactanceSource, EventValue.ImpReactance);
                        return true;
                    }
            }

            return false;
        }
    }
}
