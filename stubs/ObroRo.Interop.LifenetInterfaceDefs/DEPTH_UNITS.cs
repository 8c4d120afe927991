// Stands in for the enum DEPTH_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum DEPTH_UNITS
    {
        DEPTH_UNITS_CM = 0,
        DEPTH_UNITS_IN = 1
    }
}
