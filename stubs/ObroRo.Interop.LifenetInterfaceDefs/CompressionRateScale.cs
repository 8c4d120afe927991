// Stands in for the enum CompressionRateScale of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CompressionRateScale
    {
        CPR100 = 0,
        FiftyTo150 = 1,
        RateScale0to200cpm = 2,
        RateScale50to150cpm = 3,
        ZeroTo200 = 4
    }
}
