// Stands in for the enum DisplayTimeMode of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum DisplayTimeMode
    {
        DisplayTimeActualTime = 0,
        DisplayTimeElapsedTime = 1
    }
}
