// Stands in for the enum DEPTH_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum DEPTH_UNITS
    {
        DEPTH_INCHES = 0,
        DEPTH_METRIC = 1,
        DEPTH_MM = 2,
        DEPTH_UNITS_CENTIMETERS = 3,
        DEPTH_UNITS_CM = 4,
        DEPTH_UNITS_IN = 5,
        DU_CM = 6,
        MILLIMETERS = 7,
        depth_cm = 8,
        depth_inches = 9
    }
}
