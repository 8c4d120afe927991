// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the device episode (device, report with waveforms, segments and streams, events, event templates, region
// mappings, TrueCPR data, patient). It is a managed object held in memory; Load reads and SaveAs / SaveCopyAs
// write the stand-in's own plain XML format (see PlainFormat), not the native file format.
using System;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    public class DeviceEpisodeClass : DeviceEpisode, IFileBasedStorage
    {
        internal const string ElementName = "DeviceEpisode";

        private Report _report;
        private Device _device;
        private Events _events;
        private EventTemplates _eventTemplates;
        private PatientInfo _patient;
        private Device _associatedDevice;

        public DeviceEpisodeClass()
        {
            Clear();
        }

        public IReport Report()
        {
            return _report;
        }

        public IDevice Device()
        {
            return _device;
        }

        public IEvents Events()
        {
            return _events;
        }

        public IEventTemplates EventTemplates()
        {
            return _eventTemplates;
        }

        public IPatientInfo Patient()
        {
            return _patient;
        }

        public IDevice AssociatedDevice
        {
            get { return _associatedDevice; }
        }

        public string FileName { get; private set; }

        /// <summary>The incident the report belongs to.</summary>
        public string IncidentNumber
        {
            get { return _report.IncidentID; }
        }

        public DateTime ConversionUtc { get; set; }

        public string ConverterID { get; set; }

        public string ConverterVersion { get; set; }

        public void Load(string fileName)
        {
            var root = PlainFormat.Load(fileName, ElementName);
            Clear();
            ReadXml(root);
            FileName = fileName;
        }

        public void LoadEx(string fileName, bool readOnly, bool shareable)
        {
            Load(fileName);
        }

        /// <summary>Empties the episode, as a new one.</summary>
        public void Clear()
        {
            _report = new Report();
            _device = new Device();
            _events = new Events();
            _eventTemplates = new EventTemplates();
            _patient = new PatientInfo();
            _associatedDevice = new Device();
            FileName = null;
            ConversionUtc = default(DateTime);
            ConverterID = null;
            ConverterVersion = null;
        }

        public void SaveAs(string fileName, bool overwrite)
        {
            PlainFormat.Save(ToXml(), fileName, overwrite);
            FileName = fileName;
        }

        public void SaveCopyAs(string fileName, bool failIfExists)
        {
            PlainFormat.Save(ToXml(), fileName, !failIfExists);
        }

        /// <summary>0 when both episodes hold the same data, otherwise a nonzero order.</summary>
        public void Compare(IDeviceEpisode other, out int result)
        {
            result = Math.Sign(string.CompareOrdinal(ToXml().ToString(), ((DeviceEpisodeClass)other).ToXml().ToString()));
        }

        internal XElement ToXml()
        {
            var element = PlainFormat.WriteProperties(this, new XElement(ElementName));
            element.Add(
                _device.ToXml("Device"),
                _associatedDevice.ToXml("AssociatedDevice"),
                PlainFormat.WriteProperties(_patient, new XElement("Patient")),
                _report.ToXml(),
                _events.ToXml(),
                _eventTemplates.ToXml());
            return element;
        }

        internal void ReadXml(XElement element)
        {
            PlainFormat.ReadProperties(this, element);
            _device.ReadXml(element.Element("Device"));
            _associatedDevice.ReadXml(element.Element("AssociatedDevice"));
            var patient = element.Element("Patient");
            if (patient != null)
            {
                PlainFormat.ReadProperties(_patient, patient);
            }
            var report = element.Element("Report");
            if (report != null)
            {
                _report = CaseAndDeviceFile.Report.FromXml(report);
            }
            _events.ReadXml(element.Element("Events"));
            _eventTemplates.ReadXml(element.Element("EventTemplates"));
        }
    }
}
