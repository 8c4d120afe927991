// Stands in for the enum CPRPrintMode of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CPRPrintMode
    {
        CPRPrintAll = 0,
        CPRPrintGraphOnly = 1
    }
}
