// Stands in for the interface IDeviceInfo of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    public interface IDeviceInfo
    {
        string ModelType { get; }
        string PresName { get; }
        string SoftwareRevision { get; }
    }
}
