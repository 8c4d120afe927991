// Stands in for the enum LeadEnum of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// Lead of a waveform; the numbers are the device lead ids.
    /// </summary>
    public enum LeadEnum : short
    {
    }
}
