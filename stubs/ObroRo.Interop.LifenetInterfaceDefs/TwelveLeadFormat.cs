// Stands in for the enum TwelveLeadFormat of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TwelveLeadFormat
    {
        TwelveLeadFormat3Channel = 0,
        TwelveLeadFormat4Channel = 1,
        TwelveLeadFormat12Channel = 2,
        TwelveLeadMeasurementMatrix = 3
    }
}
