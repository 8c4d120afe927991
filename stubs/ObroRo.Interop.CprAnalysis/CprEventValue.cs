// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): CprEventValue.
namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// Type of a value carried by an event handed to the statistical analysis.
    /// </summary>
    public enum CprEventValue
    {
        CPR_EVENT_VALUE_RESULTS_UNKNOWN = 0,
        CPR_EVENT_VALUE_RESULTS_BATTERY_VOLTS = 1,
        CPR_EVENT_VALUE_RESULTS_ETCO2_CURRENT_VALUE = 2,
        CPR_EVENT_VALUE_RESULTS_SPO2_CURRENT_VALUE = 3,
        EventValue04 = 4,
        CPR_EVENT_VALUE_RESULTS_NIBP_DIASTOLIC = 5,
        CPR_EVENT_VALUE_RESULTS_NIBP_SYSTOLIC = 6
    }
}
