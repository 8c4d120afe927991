// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the report of a device episode: its header values, waveforms, region mappings, filtered reports,
// interpretations, audio stream and additional (TrueCPR) data.
using System;
using System.Linq;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal sealed class Report : IReport
    {
        private readonly Waveforms _waveforms;
        private readonly RegionMappings _regionMappings = new RegionMappings();
        private readonly AdditionalData _additionalData = new AdditionalData();
        private readonly FilteredReports _filteredReports;
        private readonly Interpretations _interpretations = new Interpretations();
        private readonly StreamData _audio = new StreamData();

        public Report()
            : this(new Waveforms())
        {
        }

        private Report(Waveforms waveforms)
        {
            _waveforms = waveforms;
            _filteredReports = new FilteredReports(this);
            // An unset power-on time reads as the zero date of COM (30 Dec 1899).
            PowerOnDateTime = DateTime.FromOADate(0);
        }

        public IWaveforms Waveforms()
        {
            return _waveforms;
        }

        public IRegionMappings RegionMappings()
        {
            return _regionMappings;
        }

        public IAdditionalData AdditionalData()
        {
            return _additionalData;
        }

        public IFilteredReports FilteredReports
        {
            get { return _filteredReports; }
        }

        public IInterpretations Interpretations()
        {
            return _interpretations;
        }

        public object AudioStream()
        {
            return new ComStream(_audio);
        }

        /// <summary>
        /// Writes the audio data from its start into targetStream at that stream's position: length bytes, or
        /// all of it when length is negative.
        /// </summary>
        public void CopyAudioStreamTo(object targetStream, int length)
        {
            var bytes = _audio.ToArray();
            int count = length < 0 ? bytes.Length : Math.Min(length, bytes.Length);
            ((System.Runtime.InteropServices.ComTypes.IStream)targetStream).Write(bytes, count, IntPtr.Zero);
        }

        public AudioStatus AudioStatus { get; set; }

        public ReportType ReportType { get; set; }

        public string ReportGUID { get; set; }

        public short ReportEventID { get; set; }

        public string IncidentID { get; set; }

        public string InHospitalLocation { get; set; }

        public string PatientRecordID { get; set; }

        public string DisplayedPatientRecordID { get; set; }

        public DateTime PowerOnDateTime { get; set; }

        public double ElapsedTime_days { get; set; }

        public double DeviceTimeCorrection_days { get; set; }

        public string Comments { get; set; }

        public int ReportSweepSpeed { get; set; }

        public int ReportGain { get; set; }

        public XElement ToXml()
        {
            var element = PlainFormat.WriteProperties(this, new XElement("Report"));
            element.Add(
                _waveforms.ToXml(),
                _regionMappings.ToXml(),
                _additionalData.ToXml(),
                _filteredReports.ToXml(),
                _interpretations.ToXml(),
                PlainFormat.WriteData("Audio", _audio));
            return element;
        }

        public static Report FromXml(XElement element)
        {
            var report = new Report(CaseAndDeviceFile.Waveforms.FromXml(element.Element("Waveforms")));
            PlainFormat.ReadProperties(report, element);
            report._regionMappings.ReadXml(element.Element("RegionMappings"));
            report._additionalData.ReadXml(element.Element("AdditionalData"));
            report._filteredReports.ReadXml(element.Element("FilteredReports"));
            report._interpretations.ReadXml(element.Element("Interpretations"));
            PlainFormat.ReadData(element.Element("Audio"), report._audio);
            return report;
        }
    }

    internal sealed class AdditionalData : IAdditionalData
    {
        private readonly TrueCPRData _trueCPRData = new TrueCPRData();

        public ITrueCPRData TrueCPRData()
        {
            return _trueCPRData;
        }

        public XElement ToXml()
        {
            return new XElement("AdditionalData", _trueCPRData.ToXml());
        }

        public void ReadXml(XElement element)
        {
            if (element != null)
            {
                _trueCPRData.ReadXml(element.Element("TrueCPRData"));
            }
        }
    }

    /// <summary>
    /// The TrueCPR device's log values, its status flags stream (one record per compression-depth sample) and
    /// its summaries.
    /// </summary>
    internal sealed class TrueCPRData : ITrueCPRData
    {
        private readonly StreamData _statusFlags = new StreamData();
        private readonly TrueCPRSummaries _summaries = new TrueCPRSummaries();

        public ushort LogStatus { get; set; }

        public uint TotalLifetimeCompressions { get; set; }

        public uint TotalLifetimeOperation { get; set; }

        public short StatusFlagsRecordSize { get; set; }

        public int StatusFlagsSampleRate { get; set; }

        public int StatusFlagsStreamLength { get; set; }

        public object StatusFlagsStream()
        {
            return new ComStream(_statusFlags);
        }

        public ITrueCPRSummaries TrueCPRSummaries()
        {
            return _summaries;
        }

        public XElement ToXml()
        {
            var element = PlainFormat.WriteProperties(this, new XElement("TrueCPRData"));
            element.Add(PlainFormat.WriteData("StatusFlags", _statusFlags), _summaries.ToXml());
            return element;
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            PlainFormat.ReadProperties(this, element);
            PlainFormat.ReadData(element.Element("StatusFlags"), _statusFlags);
            _summaries.ReadXml(element.Element("TrueCPRSummaries"));
        }
    }

    /// <summary>
    /// The TrueCPR summary records, each the 17 values given to Add, in that order.
    /// </summary>
    internal sealed class TrueCPRSummaries : ComCollection<object[]>, ITrueCPRSummaries
    {
        public void Add(byte b1, byte b2, byte b3, byte b4, ushort u1, ushort u2, short s1, short s2, short s3, short s4, short s5, short s6, short s7, short s8, short s9, short s10, ushort u3)
        {
            Items.Add(new object[] { b1, b2, b3, b4, u1, u2, s1, s2, s3, s4, s5, s6, s7, s8, s9, s10, u3 });
        }

        public XElement ToXml()
        {
            return new XElement("TrueCPRSummaries", Items.Select(values => PlainFormat.WriteValue(new XElement("TrueCPRSummary"), values)));
        }

        public void ReadXml(XElement element)
        {
            if (element != null)
            {
                Items.AddRange(element.Elements("TrueCPRSummary").Select(e => (object[])PlainFormat.ReadValue(e)));
            }
        }
    }

    internal sealed class Interpretations : ComCollection<string>, IInterpretations
    {
        public string this[int index]
        {
            get { return ItemAt(index); }
        }

        public XElement ToXml()
        {
            return new XElement("Interpretations", Items.Select(text => new XElement("Interpretation", text)));
        }

        public void ReadXml(XElement element)
        {
            if (element != null)
            {
                Items.AddRange(element.Elements("Interpretation").Select(e => e.Value));
            }
        }
    }
}
