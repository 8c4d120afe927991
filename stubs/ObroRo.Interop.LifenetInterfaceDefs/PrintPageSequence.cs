// Stands in for the enum PrintPageSequence of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum PrintPageSequence
    {
    }
}
