// Stands in for the interface IDeviceConfiguration of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IDeviceConfiguration
    {
        string ConfigString { get; set; }
    }
}
