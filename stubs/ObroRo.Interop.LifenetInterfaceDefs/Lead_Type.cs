// Stands in for the enum Lead_Type of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum Lead_Type
    {
        COMPRESSION_RATE = 2,
        LEADTYPE_CO2 = 6,
        LEADTYPE_DEPTH = 7,
        LEADTYPE_ECG = 8,
        LEADTYPE_FORCE = 9,
        LEADTYPE_HOMELINE = 10,
        LEADTYPE_IMPEDANCE = 11,
        LEADTYPE_IP = 12,
        LEADTYPE_NIBP = 13,
        LEADTYPE_OXIMETRY_BIPOLAR = 14,
        LEADTYPE_OXIMETRY_UNIPOLAR = 15,
        LEADTYPE_PADDLES = 16,
        LEADTYPE_UNKNOWN = 17,
        LEADTYPE_XCOMPRESSION = 18,
        LEAD_AVF = 19,
        LEAD_CC3 = 21,
        LEAD_I = 31,
        LEAD_ICP = 32,
        LEAD_II = 33,
        LEAD_III = 34,
        LEAD_IIIa = 35,
        LEAD_MONITOR = 38,
        LEAD_NIBP = 39,
        LEAD_SPARE = 44,
        LEAD_SPO2IR = 46,
        LEAD_SPO2RED = 47,
        LEAD_V = 51,
        Lead_Type_CO2_NEO = 57,
        Lead_Type_SKY = 59,
        Lead_Type_SKY_DEV = 60,
        SP02 = 68
    }
}
