// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the waveforms of a report. A waveform is one lead: its settings, its sample stream (bytes as the converters
// write them) and the segments that say where in the stream each run of samples lies.
using System;
using System.Linq;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal sealed class Waveforms : ComCollection<Waveform>, IWaveforms
    {
        public IWaveform this[int index]
        {
            get { return ItemAt(index); }
        }

        public IWaveform Add(short leadId, short sampleSize, int countsPerUnit, int sampleRate, int baseLineCutoff, int lowPassCutoff, bool dataIsFiltered)
        {
            var waveform = new Waveform
            {
                LeadID = leadId,
                SampleSize = sampleSize,
                CountsPerUnit = countsPerUnit,
                SampleRate = sampleRate,
                BaseLineCutoff = baseLineCutoff,
                LowPassCutoff = lowPassCutoff,
                DataIsFiltered = dataIsFiltered
            };
            Items.Add(waveform);
            return waveform;
        }

        public bool FindLead(short leadId, out IWaveform waveform)
        {
            waveform = Items.FirstOrDefault(w => w.LeadID == leadId);
            return waveform != null;
        }

        /// <summary>The same leads, settings and segments, with empty streams (for a filtered report).</summary>
        public Waveforms CopyLayout()
        {
            var copy = new Waveforms();
            foreach (var waveform in Items)
            {
                var target = new Waveform();
                PlainFormat.ReadProperties(target, PlainFormat.WriteProperties(waveform, new XElement("Waveform")));
                target.StreamLength = 0;
                foreach (Segment segment in waveform.Segments())
                {
                    target.Segments().Add(segment.AbsoluteSample, segment.NumberOfSamples, segment.StreamPosition, segment.LengthInBytes, segment.StartDate, segment.EndDate);
                }
                copy.Items.Add(target);
            }
            return copy;
        }

        public XElement ToXml()
        {
            return new XElement("Waveforms", Items.Select(w => w.ToXml()));
        }

        public static Waveforms FromXml(XElement element)
        {
            var waveforms = new Waveforms();
            if (element != null)
            {
                waveforms.Items.AddRange(element.Elements("Waveform").Select(Waveform.FromXml));
            }
            return waveforms;
        }
    }

    internal sealed class Waveform : IWaveform
    {
        private readonly StreamData _data = new StreamData();
        private readonly Segments _segments = new Segments();

        public short LeadID { get; set; }

        /// <summary>Samples per 1000 seconds (millihertz).</summary>
        public int SampleRate { get; set; }

        public short SampleSize { get; set; }

        public int CountsPerUnit { get; set; }

        public int BaseLineCutoff { get; set; }

        public int LowPassCutoff { get; set; }

        public bool DataIsFiltered { get; set; }

        public int StreamLength { get; set; }

        public object Stream()
        {
            return new ComStream(_data);
        }

        public void ResetStream()
        {
            _data.SetLength(0);
        }

        public ISegments Segments()
        {
            return _segments;
        }

        public XElement ToXml()
        {
            var element = PlainFormat.WriteProperties(this, new XElement("Waveform"));
            element.Add(_segments.ToXml(), PlainFormat.WriteData("Data", _data));
            return element;
        }

        public static Waveform FromXml(XElement element)
        {
            var waveform = new Waveform();
            PlainFormat.ReadProperties(waveform, element);
            waveform._segments.ReadXml(element.Element("Segments"));
            PlainFormat.ReadData(element.Element("Data"), waveform._data);
            return waveform;
        }
    }

    internal sealed class Segments : ComCollection<Segment>, ISegments
    {
        public ISegment this[int index]
        {
            get { return ItemAt(index); }
        }

        public ISegment Add(int absoluteSample, int numberOfSamples, int streamPosition, int lengthInBytes, DateTime startDate, DateTime endDate)
        {
            var segment = new Segment
            {
                AbsoluteSample = absoluteSample,
                NumberOfSamples = numberOfSamples,
                StreamPosition = streamPosition,
                LengthInBytes = lengthInBytes,
                StartDate = startDate,
                EndDate = endDate
            };
            Items.Add(segment);
            return segment;
        }

        /// <summary>Finds the segment whose samples include sampleNumber.</summary>
        public bool FindSegmentBySample(int sampleNumber, ref ISegment segment)
        {
            var found = Items.FirstOrDefault(s => sampleNumber >= s.AbsoluteSample && sampleNumber < (long)s.AbsoluteSample + s.NumberOfSamples);
            if (found == null)
            {
                return false;
            }
            segment = found;
            return true;
        }

        public XElement ToXml()
        {
            return new XElement("Segments", Items.Select(s => PlainFormat.WriteProperties(s, new XElement("Segment"))));
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var segmentElement in element.Elements("Segment"))
            {
                var segment = new Segment();
                PlainFormat.ReadProperties(segment, segmentElement);
                Items.Add(segment);
            }
        }
    }

    internal sealed class Segment : ISegment
    {
        public int AbsoluteSample { get; set; }

        public int NumberOfSamples { get; set; }

        public int StreamPosition { get; set; }

        public int LengthInBytes { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
