// Stands in for the interface IRegion of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    public interface IRegion
    {
        RegionEnum RegionID { get; }
        IRegionSegments RegionSegments { get; }
    }
}
