// Stands in for the enum TwelveLeadFormat of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TwelveLeadFormat
    {
        CHANNELS_12 = 0,
        CHANNELS_3x3 = 1,
        CHANNELS_3x4 = 2,
        Format3Channel = 3,
        Format4Channel = 4,
        MEASUREMENT_GRID = 5,
        TWELVE_LEAD_3_OR_10 = 6,
        TWELVE_LEAD_FORMAT_4 = 7,
        TwelveLeadFormat12Channel = 8,
        TwelveLeadFormat3Channel = 9,
        TwelveLeadFormat4Channel = 10,
        TwelveLeadMeasurementMatrix = 11
    }
}
