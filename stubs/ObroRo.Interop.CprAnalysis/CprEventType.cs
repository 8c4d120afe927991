// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): CprEventType.
namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// Type of an event handed to the statistical analysis.
    /// </summary>
    public enum CprEventType
    {
        CPR_EVENT_NULL_DELETED = 0,
        CompressionDetected = 1,
        VentilationDetected = 2,
        CPR_EVENT_ROSC_START = 3,
        CPR_EVENT_ROSC_END = 4,
        CPR_EVENT_START_CPR = 7,
        CPR_EVENT_STOP_CPR = 8,
        CPR_EVENT_USER_CPR_ON = 0x0b,
        OverrideCompressionPauseStart = 0x0c,
        OverrideCompressionPauseStop = 0x0d,
        CPR_EVENT_USER_ENTERED_SHOCK = 0x0e,
        CPR_EVENT_USER_CPR_OFF = 0x0f
    }
}
