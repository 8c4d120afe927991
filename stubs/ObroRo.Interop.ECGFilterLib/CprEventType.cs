// Stands in for the enum CprEventType of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    /// <summary>
    /// Type of a CPR event handed to a filter; the numbers are those of the CPR analysis event types.
    /// </summary>
    public enum CprEventType
    {
        CprEventCPR = 1,
        CprEventVashVentilation = 2
    }
}
