// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the device of an episode (and the associated device), its configuration string and its logs, and the
// patient information.
using System;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal sealed class Device : IDevice
    {
        private readonly DeviceConfiguration _configuration = new DeviceConfiguration();
        private readonly DeviceLogs _deviceLogs = new DeviceLogs();

        public string Model { get; set; }

        public string ModelType { get; set; }

        public string SerialNumber { get; set; }

        public string DeviceID { get; set; }

        public string SoftwareRevision { get; set; }

        public string HardwareRevision { get; set; }

        public string DeviceDescription { get; set; }

        public string SiteDescription { get; set; }

        public IDeviceConfiguration Configuration()
        {
            return _configuration;
        }

        /// <summary>The device's test logs; the type library gives no way to add one, so they stay empty.</summary>
        public ILNDeviceLogs DeviceLogs()
        {
            return _deviceLogs;
        }

        public XElement ToXml(string name)
        {
            var element = PlainFormat.WriteProperties(this, new XElement(name));
            element.Add(PlainFormat.WriteProperties(_configuration, new XElement("Configuration")));
            return element;
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            PlainFormat.ReadProperties(this, element);
            var configuration = element.Element("Configuration");
            if (configuration != null)
            {
                PlainFormat.ReadProperties(_configuration, configuration);
            }
        }
    }

    internal sealed class DeviceConfiguration : IDeviceConfiguration
    {
        public string ConfigString { get; set; }
    }

    internal sealed class DeviceLogs : ComCollection<ILNDeviceLog>, ILNDeviceLogs
    {
    }

    internal sealed class PatientInfo : IPatientInfo
    {
        public string PatientID { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public PatientSex Sex { get; set; }

        public PatientRace Race { get; set; }

        public string RaceString { get; set; }

        public DateTime DateOfBirth { get; set; }

        public string CustomAge { get; set; }
    }
}
