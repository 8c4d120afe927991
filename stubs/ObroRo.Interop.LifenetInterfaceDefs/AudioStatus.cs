// Stands in for the enum AudioStatus of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum AudioStatus
    {
        AudioPresent = 0,
        AudioStatus_Available = 1,
        AudioStatus_NotAvailable = 2,
        AudioStream = 3,
        Invalid = 4,
        NoAudio = 5
    }
}
