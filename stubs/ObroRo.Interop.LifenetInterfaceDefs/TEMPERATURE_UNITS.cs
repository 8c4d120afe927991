// Stands in for the enum TEMPERATURE_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TEMPERATURE_UNITS
    {
        TEMPERATURE_UNITS_DEGC = 0,
        TEMPERATURE_UNITS_DEGF = 1
    }
}
