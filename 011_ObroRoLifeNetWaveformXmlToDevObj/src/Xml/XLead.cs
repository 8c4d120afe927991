/*
 * Parses one lead description into its id, amplitude scale, sample format, sample rate, valid
 * range and the two out-of-band sample values, accepting only the units and sample type the
 * converter can handle.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ConverterBase;
using ObroRo.LifeNetWaveformXmlToDevObj.Resources;

namespace ObroRo.LifeNetWaveformXmlToDevObj.Xml
{
    class XLead
    {
        /// <summary>
        /// Multiplier chosen from the amplitude units; only tenths_mmHg is accepted, giving 10.
        /// </summary>
        private readonly int _countsPerUnit;

        public XLead(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // The numeric casts on attributes and elements throw a FormatException if the text is
            // not a valid number.
            LeadId = (uint)element.GetRequiredAttribute("leadtype");
            XElement amplitudeValuePerBitElement = element.GetRequiredElement("AmplitudeValuePerBit");
            AmplitudeValuePerBit = (int)amplitudeValuePerBitElement;
            string units = (string)amplitudeValuePerBitElement.GetRequiredAttribute("units");

            // Any units string other than tenths_mmHg stops conversion with ConverterException, so
            // _countsPerUnit is never left at zero.
            switch (units)
            {
                case "tenths_mmHg":
                    _countsPerUnit = 10;
                    break;
                default:
                    throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidAVUUnits, units));
            }
            string sampleType = (string)element.GetRequiredElement("SampleType");

            // Only unsignedShort samples are accepted, which fixes BytesPerSample at 2 and matches
            // the 16-bit segment class XPatientRecord builds.
            switch (sampleType)
            {
                case "unsignedShort":
                    BytesPerSample = 2;
                    break;
                default:
                    throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidSmapleType, sampleType));
            }
            SampleRate = (int)element.GetRequiredElement("SampleRate");
            ValidRangeLower = Convert.ToUInt16(element.GetRequiredElement("ValidRangeLower").Value);
            ValidRangeUpper = Convert.ToUInt16(element.GetRequiredElement("ValidRangeUpper").Value);
            XElement magicNumbers = element.GetRequiredElement("MagicNumbers");
            // OverrangeValue and InvalidValue are read from MagicNumbers and later used by
            // XWaveformSegmentUInt16.Correct to find samples to rewrite.
            OverrangeValue = Convert.ToUInt16(magicNumbers.GetRequiredElement("OverrangeValue").Value);
            InvalidValue = Convert.ToUInt16(magicNumbers.GetRequiredElement("InvalidValue").Value);
        }

        public uint LeadId { get; private set; }

        public int AmplitudeValuePerBit { get; private set; }

        /// <summary>
        /// Amplitude per bit scaled by the units multiplier, e.g. an AmplitudeValuePerBit of 2 in
        /// tenths_mmHg gives 20; Converter passes this value to the new waveform.
        /// </summary>
        public int CountsPerUnit
        {
            get
            {
                return AmplitudeValuePerBit * _countsPerUnit;
            }
        }

        public int SampleRate { get; private set; }

        public int BytesPerSample { get; private set; }

        public UInt16 ValidRangeLower { get; private set; }

        public UInt16 ValidRangeUpper { get; private set; }

        public UInt16 OverrangeValue { get; private set; }

        public UInt16 InvalidValue { get; private set; }
    }
}
