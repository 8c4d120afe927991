// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the device episode (device, report with waveforms, segments and streams, events, region mappings, TrueCPR data).
// Not finished: the report, device, events, templates and patient parts and the file format (Load / SaveAs /
// SaveCopyAs / Compare) are still to be written.
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    public class DeviceEpisodeClass : DeviceEpisode
    {
        private IReport _report;
        private IDevice _device;
        private IEvents _events;
        private IEventTemplates _eventTemplates;
        private IPatientInfo _patient;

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

        public IDevice AssociatedDevice { get; private set; }

        public string FileName { get; private set; }

        public string IncidentNumber { get; private set; }

        public DateTime ConversionUtc { get; set; }

        public string ConverterID { get; set; }

        public string ConverterVersion { get; set; }

        public void Load(string fileName)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            _report = null;
            _device = null;
            _events = null;
            _eventTemplates = null;
            _patient = null;
            AssociatedDevice = null;
            FileName = null;
            IncidentNumber = null;
            ConversionUtc = default(DateTime);
            ConverterID = null;
            ConverterVersion = null;
        }

        public void SaveAs(string fileName, bool overwrite)
        {
            throw new NotImplementedException();
        }

        public void SaveCopyAs(string fileName, bool overwrite)
        {
            throw new NotImplementedException();
        }

        public void Compare(IDeviceEpisode other, out int result)
        {
            throw new NotImplementedException();
        }
    }
}
