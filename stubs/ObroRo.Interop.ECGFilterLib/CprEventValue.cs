// Stands in for the enum CprEventValue of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// Type of a value of a CPR event handed to a filter; the numbers are those of the CPR analysis
    /// event values.
    /// </summary>
    public enum CprEventValue
    {
    }
}
