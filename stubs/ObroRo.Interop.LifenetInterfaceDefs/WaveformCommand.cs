// Stands in for the enum WaveformCommand of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum WaveformCommand
    {
        Hide = 0,
        ScaleByEnum = 1,
        ScaleByCustomParameters = 2
    }
}
