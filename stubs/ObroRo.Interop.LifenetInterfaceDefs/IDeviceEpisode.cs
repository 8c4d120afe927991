// Stands in for the interface IDeviceEpisode of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IDeviceEpisode
    {
        IReport Report();
        IDevice Device();
        IEvents Events();
        IEventTemplates EventTemplates();
        IPatientInfo Patient();
        IDevice AssociatedDevice { get; }
        string FileName { get; }
        string IncidentNumber { get; }
        DateTime ConversionUtc { get; set; }
        string ConverterID { get; set; }
        string ConverterVersion { get; set; }
        void Load(string fileName);
        void Clear();
        void SaveAs(string fileName, bool overwrite);
        void SaveCopyAs(string fileName, bool failIfExists);
        void Compare(IDeviceEpisode other, out int result);
    }
}
