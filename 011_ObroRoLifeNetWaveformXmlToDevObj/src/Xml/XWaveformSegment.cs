/*
 * Base for one waveform segment read from XML: its lead id, starting sample number and payload
 * bytes. The constructor base64-decodes the element text and checks it against the crc32
 * attribute, throwing if the two do not match. Subclasses decide how many samples the bytes hold
 * and how to correct them. Append lets XPatientRecord grow a segment with the bytes of a later one
 * of the same class.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Common.MemoryUtilities;
using ObroRo.ConverterBase;
using ObroRo.LifeNetWaveformXmlToDevObj.Resources;

namespace ObroRo.LifeNetWaveformXmlToDevObj.Xml
{
    abstract class XWaveformSegment
    {
        /// <summary>
        /// Single value that Correct in subclasses writes in place of every out-of-band sample.
        /// </summary>
        protected const ushort InvalidValue = 32768;

        /// <summary>
        /// Replaced by a larger array on each Append, so any copy of Data taken earlier keeps only
        /// the old bytes.
        /// </summary>
        private byte[] _data;

        protected XWaveformSegment(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            LeadId = (uint)element.GetRequiredAttribute("leadtype");
            StartSample = (int)element.GetRequiredAttribute("startingsamplenumber");

            string strCrc = element.GetRequiredAttribute("crc32").Value;
            // An optional "0x" or "0X" prefix is removed before parsing, so "0x1A2B3C4D" and
            // "1A2B3C4D" give the same value.
            if (strCrc.StartsWith("0X", StringComparison.InvariantCultureIgnoreCase))
            {
                strCrc = strCrc.Remove(0, 2);
            }

            uint expectedCrc;
            if (!UInt32.TryParse(strCrc, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out expectedCrc))
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidCrcFormat, strCrc));
            }

            // The CRC is computed over the decoded bytes, not over the base64 text.
            _data = Convert.FromBase64String(element.Value);

            Crc32 crc = new Crc32();
            uint actualCrc = crc.CrcBuf(Data, 0, Data.Length);
            if (expectedCrc != actualCrc)
            {
                throw new InvalidCrcException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidCrc, expectedCrc, actualCrc));
            }
        }

        public uint LeadId { get; private set; }

        public int StartSample { get; private set; }

        public byte[] Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Worked out from the byte count by each subclass, so it grows as segments are appended.
        /// </summary>
        public abstract int NumberOfSamples
        {
            get;
        }

        /// <summary>
        /// Does nothing here; XPatientRecord calls it once on each finished run before storing it.
        /// </summary>
        internal virtual void Correct(XWaveformInformation waveformInformation)
        {

        }

        /// <summary>
        /// Only the bytes are joined; lead id and start sample stay those of this segment, and the
        /// caller checks contiguity. Mixing segment classes throws InvalidOperationException.
        /// </summary>
        internal void Append(XWaveformSegment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }

            if (segment.GetType() != GetType())
            {
                throw new InvalidOperationException();
            }

            // Example: 1000 existing bytes plus 600 appended gives a 1600-byte array, with the new
            // bytes copied in from index 1000.
            int oldLength = _data.Length;
            int newLength = _data.Length + segment.Data.Length;
            Array.Resize(ref _data, newLength);
            Array.Copy(segment.Data, 0, _data, oldLength, segment.Data.Length);
        }
    }
}
