// Stands in for the enum BP_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum BP_UNITS
    {
        BP_UNITS_MMHG = 0,
        BP_UNITS_KPA = 1
    }
}
