// Stands in for the enum ETCO2_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ETCO2_UNITS
    {
        ETCO2_UNITS_MMHG = 0,
        ETCO2_UNITS_KPA = 1,
        ETCO2_UNITS_PERCENT = 2
    }
}
