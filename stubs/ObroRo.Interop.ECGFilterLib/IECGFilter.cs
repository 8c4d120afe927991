// Stands in for the interface IECGFilter of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// A filter: reads the episode through the parameters and puts its output into the lead waveforms.
    /// </summary>
    public interface IECGFilter
    {
        string FilterName { get; }
        string Version { get; }
        void Filter(IECGFilterParams filterParams);
    }
}
