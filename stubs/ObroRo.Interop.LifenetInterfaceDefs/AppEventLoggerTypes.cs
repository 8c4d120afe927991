// Stands in for the enum AppEventLoggerTypes of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum AppEventLoggerTypes
    {
        ET_SUCCESS = 0,
        ET_ERROR = 1,
        ET_WARNING = 2,
        ET_INFORMATION = 4,
        ET_AUDIT_SUCCESS = 8,
        ET_AUDIT_FAILURE = 16,
        ET_DIAGNOSTIC = 32
    }
}
