/*
 * Treats a segment's bytes as 16-bit unsigned samples, rejecting odd byte counts, and rewrites
 * out-of-band samples when corrected.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ConverterBase;
using ObroRo.LifeNetWaveformXmlToDevObj.Resources;

namespace ObroRo.LifeNetWaveformXmlToDevObj.Xml
{
    class XWaveformSegmentUInt16 : XWaveformSegment
    {
        public XWaveformSegmentUInt16(XElement element)
            :base(element)
        {
            // An odd byte count cannot hold whole 2-byte samples, so the segment is rejected in
            // the constructor.
            if (Data.Length % 2 != 0)
            {
                throw new InvalidCrcException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidSamplesDataLength, Data.Length));
            }
        }

        public override int NumberOfSamples
        {
            get
            {
                // Two bytes per sample, so 1000 bytes give 500 samples.
                return Data.Length / 2;
            }
        }

        /// <summary>
        /// Runs once on a merged run of segments, after all appends. Buffer.BlockCopy copies raw
        /// bytes, so samples are read and written in the machine's byte order.
        /// </summary>
        internal override void Correct(XWaveformInformation waveformInformation)
        {
            base.Correct(waveformInformation);

            UInt16[] data = new UInt16[Data.Length / 2];
            Buffer.BlockCopy(Data, 0, data, 0, Data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                // LifeNet uses out of band values of OverrangeValue and InvalidValue; both are
                // replaced by the single out of band value InvalidValue (32768)
                if ((data[i] == waveformInformation.Lead.OverrangeValue) || (data[i] == waveformInformation.Lead.InvalidValue))
                {
                    data[i] = InvalidValue;
                }
            }
            // Data returns the segment's own array, so copying back into it changes the stored
            // bytes in place.
            Buffer.BlockCopy(data, 0, Data, 0, Data.Length);
        }
    }
}
