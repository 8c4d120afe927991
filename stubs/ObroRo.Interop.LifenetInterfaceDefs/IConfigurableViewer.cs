// Stands in for the interface IConfigurableViewer of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IConfigurableViewer
    {
        void SetConfiguration(object Configuration);
        void SetColorScheme(object colorScheme);
    }
}
