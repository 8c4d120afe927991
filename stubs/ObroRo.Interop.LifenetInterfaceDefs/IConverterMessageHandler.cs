// Stands in for the interface IConverterMessageHandler of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IConverterMessageHandler
    {
        void HandleMessage(MessageLevel messageLevel, string message);
    }
}
