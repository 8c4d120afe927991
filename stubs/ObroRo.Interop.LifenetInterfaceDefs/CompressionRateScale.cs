// Stands in for the enum CompressionRateScale of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CompressionRateScale
    {
        RateScale0to200cpm = 0,
        RateScale50to150cpm = 1
    }
}
