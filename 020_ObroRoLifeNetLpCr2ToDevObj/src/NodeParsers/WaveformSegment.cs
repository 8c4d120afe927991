using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Common.MemoryUtilities;

using ObroRo.Interop.LifenetInterfaceDefs;

using EventType = ObroRo.Interop.LifenetInterfaceDefs.EventType;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.NodeParsers.EventData;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;
using Enumerations = ObroRo.LifeNetLpCr2ToDevObj.Enumerations;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers
{
    /// <summary>
    /// Parses one WaveformSegment element. All work is done while reading attributes, because the
    /// base64 sample data is read there as this element's content.
    /// </summary>
    internal class WaveformSegment : XmlNodeParser
    {
        // Invalid signal value is not supported
        private const short PdoInvalidSampleValue = -32768;

        // Size of the buffer used while decoding base64 sample data
        private const int SampleReadChunkSize = 64 * 1024;

        private readonly CompletePatientRecord _parentCompletePatientRecord;


        public Enumerations.LeadsType LeadType { get; private set; }


        public long StartingSampleNumber { get; private set; }


        public int NumberOfSamplesInSegment { get; private set; }


        public byte[] BinarySamplesBuffer { get; private set; }


        public WaveformSegment(CompletePatientRecord completePatientRecord)
        {
            _parentCompletePatientRecord = completePatientRecord;
        }


        protected override void ParseAttributes(XmlReader xmlReader)
        {
            LeadType = xmlReader["leadtype"].ToLeadsType();
            StartingSampleNumber = long.Parse(xmlReader["startingsamplenumber"]);
            NumberOfSamplesInSegment = int.Parse(xmlReader["numberofsamplesinsegment"]);
            // Substring(2) drops the first two characters before the rest is parsed as hex. A
            // value shorter than two characters throws.
            UInt32 origCrc32 = UInt32.Parse(xmlReader["crc32"].Substring(2), NumberStyles.AllowHexSpecifier);

            var leadData = _parentCompletePatientRecord.GetLeadData(LeadType);
            // The product is taken in long so it cannot wrap before the range check. For example,
            // 1,500,000,000 samples × 2 bytes = 3,000,000,000, which is above int.MaxValue and is
            // rejected.
            long expectedLength = (long)NumberOfSamplesInSegment * leadData.SampleSize;
            if (NumberOfSamplesInSegment < 0 || expectedLength > int.MaxValue)
            {
                throw new XmlException(Resources.NonLocalizableStrings.CannotReadStream);
            }

            var streamLength = (int)expectedLength;

            // read binary data
            int sampleBytesCount = 0;
            using (var samples = new MemoryStream())
            {
                // The buffer is never larger than the data expected. With zero samples it is
                // empty, the loop never runs and the result is an empty buffer.
                var chunk = new byte[Math.Min(streamLength, SampleReadChunkSize)];
                // The samples are read as content from inside the element, so the next Read after
                // them goes on to the node after this element. Read as element content and stopped
                // before its end, that Read also passed over the next node (a following segment).
                if (!xmlReader.IsEmptyElement)
                {
                    xmlReader.Read();
                }

                while (sampleBytesCount < streamLength)
                {
                    // Each request is capped at the bytes still outstanding, so no more than the
                    // declared count is read.
                    int read = xmlReader.ReadContentAsBase64(chunk, 0, Math.Min(chunk.Length, streamLength - sampleBytesCount));
                    // A non-positive count means the element content is exhausted. The length
                    // check below then rejects the short data.
                    if (read <= 0)
                    {
                        break;
                    }

                    samples.Write(chunk, 0, read);
                    sampleBytesCount += read;
                }

                if (sampleBytesCount != streamLength)
                {
                    throw new XmlException(Resources.NonLocalizableStrings.CannotReadStream);
                }

                BinarySamplesBuffer = samples.ToArray();
            }

            // Get CRC of samples
            UInt32 newCrc32 = new Crc32().CrcBuf(BinarySamplesBuffer, 0, streamLength);
            // The CRC is computed over the bytes as stored in the file, before any byte-order swap
            // below.
            if (origCrc32 != newCrc32)
            {
                throw new XmlException(String.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.InvalidCrc32, LeadType, StartingSampleNumber, NumberOfSamplesInSegment, origCrc32, newCrc32));
            }

            // Not supported cases:
            if (leadData.MagicNumbers.InvalidValue != PdoInvalidSampleValue)
            {
                throw new XmlException(String.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.UnsupportedInvalidSampleValueMagicNumber, leadData.MagicNumbers.InvalidValue));
            }

            // Pre-process data
            PreProcessWaveform(BinarySamplesBuffer, leadData);
        }


        /// <summary>
        /// Reverses the byte order of each sample if the data is big endian.
        /// </summary>
        private static void PreProcessWaveform(byte[] buffer, Structures.LeadData leadData)
        {
            // reverse bytes if data format is big endian
            if (leadData.Endian == Enumerations.Endian.Big)
            {
                // Each whole sample is swapped in place. Trailing bytes that do not fill a sample
                // are left as they are. For 2-byte samples, 0x12 0x34 becomes 0x34 0x12.
                for (int i = 0; i <= buffer.Length - leadData.SampleSize; i += leadData.SampleSize)
                {
                    byte[] reversedBytes = buffer.Skip(i).Take(leadData.SampleSize).Reverse().ToArray();
                    reversedBytes.CopyTo(buffer, i);
                }
            }
        }


        /// <summary>
        /// No child elements are handled here.
        /// </summary>
        protected override bool ParseElement(XmlReader xmlReader)
        {
            return false;
        }
    }
}
