// Stands in for the interface IECGFilterParams of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
using System;

namespace ObroRo.Interop.ECGFilterLib
{
    public interface IECGFilterParams
    {
        object DeviceEpisode { get; }
        IDeviceInfo DeviceInfo { get; }
        IEventTemplates EventTemplates { get; }
        IEvents Events { get; }
        IFilterAnnotations FilterAnnotations { get; }
        ILeadWaveforms LeadWaveforms { get; }
        DateTime PowerOnDateTime { get; }
        IRegions Regions { get; }
        IUserAnnotations UserAnnotations { get; }
        ICprEvents CPREvents { get; }
    }
}
