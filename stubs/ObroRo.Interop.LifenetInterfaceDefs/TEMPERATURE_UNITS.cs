// Stands in for the enum TEMPERATURE_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TEMPERATURE_UNITS
    {
        CELSIUS = 0,
        TEMPERATURE_UNITS_DEGC = 1,
        TEMPERATURE_UNITS_DEGF = 2,
        TEMP_UNITS_C = 3,
        TEMP_UNITS_F = 4,
        temp_C = 5,
        temp_F = 6
    }
}
