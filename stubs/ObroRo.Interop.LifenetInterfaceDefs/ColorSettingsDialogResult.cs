// Stands in for the enum ColorSettingsDialogResult of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ColorSettingsDialogResult
    {
        Accepted = 0,
        Canceled = 1
    }
}
