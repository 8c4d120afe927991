// Stands in for the enum BP_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum BP_UNITS
    {
        BP_KPA = 0,
        BP_MMHG = 1,
        BP_UNITS_KPA = 2,
        BP_UNITS_MMHG = 3,
        MM_HG = 4,
        UNITS_MMHG = 5,
        UNIT_KPA = 6,
        UNIT_MMHG = 7,
        bpUnits_inHg = 8,
        bpUnits_mmHg = 9,
        bp_kPa = 10,
        bp_mmHg = 11
    }
}
