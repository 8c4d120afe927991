// Stands in for the enum AudioStatus of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum AudioStatus
    {
        AudioStatus_NotAvailable = 0,
        AudioStatus_Available = 1,
        Invalid = 2
    }
}
