// Stands in for the enum Filter_ID of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum Filter_ID
    {
        FILTER_12_LEAD_DEVICE_SETTINGS = 0,
        FILTER_12_LEAD_DIAGNOSTIC = 1,
        FILTER_12_LEAD_FR_1 = 2,
        FILTER_12_LEAD_FR_2 = 3,
        FILTER_12_LEAD_MODIFIED_DIAGNOSTIC = 4,
        Lp12DiagnosticFilter = 5,
        Lp12ModifiedDiagnosticFilter = 6,
        Lp12MonitorFrequencyResponse1 = 7,
        Lp12MonitorFrequencyResponse2 = 8,
        UseStrategyDefaults = 9
    }
}
