// Stands in for the enum AppEventLoggerTypes of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum AppEventLoggerTypes
    {
        AEL_ERROR = 0,
        AEL_INFORMATION = 1,
        AEL_TRACE = 2,
        AEL_WARNING = 3,
        COMMS_AND_APPS = 4,
        Diagnostic = 5,
        ET_AUDIT_FAILURE = 6,
        ET_AUDIT_SUCCESS = 7,
        ET_DIAGNOSTIC = 8,
        ET_ERROR = 9,
        ET_INFORMATION = 10,
        ET_SUCCESS = 11,
        ET_WARNING = 12,
        EndUser = 13,
        EndUserDone = 14,
        ProgramError = 15
    }
}
