// Stands in for the enum RegionEnum of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// The numbers are the region numbers of the report's region mappings.
    /// </summary>
    public enum RegionEnum
    {
        Region1 = 1,
        Region2 = 2
    }
}
