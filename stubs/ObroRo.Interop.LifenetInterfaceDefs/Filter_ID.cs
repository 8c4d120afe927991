// Stands in for the enum Filter_ID of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum Filter_ID
    {
        FILTER_12_LEAD_DEVICE_SETTINGS = 0,
        FILTER_12_LEAD_DIAGNOSTIC = 1,
        FILTER_12_LEAD_MODIFIED_DIAGNOSTIC = 2,
        FILTER_12_LEAD_FR_1 = 3,
        FILTER_12_LEAD_FR_2 = 4
    }
}
