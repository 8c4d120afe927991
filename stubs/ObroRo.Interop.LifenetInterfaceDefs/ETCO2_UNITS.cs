// Stands in for the enum ETCO2_UNITS of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ETCO2_UNITS
    {
        ETCO2_IN_KPA = 0,
        ETCO2_IN_MMHG = 1,
        ETCO2_IN_PERCENT = 2,
        ETCO2_UNITS_KPA = 3,
        ETCO2_UNITS_MMHG = 4,
        ETCO2_UNITS_PERCENT = 5,
        MMHG = 6,
        MM_HG = 7,
        UNITS_MMHG = 8,
        eco_kPa = 9,
        eco_mmHg = 10,
        eco_percent = 11,
        eu_Percent = 12,
        eu_kPa = 13,
        eu_mmHg = 14
    }
}
