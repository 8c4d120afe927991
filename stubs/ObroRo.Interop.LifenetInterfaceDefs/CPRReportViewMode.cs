// Stands in for the enum CPRReportViewMode of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CPRReportViewMode
    {
        COMPRESSIONS_FIRST = 0,
        PAUSE_FIRST = 1,
        Auto = 2
    }
}
