// Stands in for the enum WaveformCommand of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum WaveformCommand
    {
        Hide = 0,
        ScaleByCustomParameters = 1,
        ScaleByEnum = 2,
        SetAutoScaling = 3,
        SetCustomScaling = 4,
        ToggleVisibility = 5
    }
}
