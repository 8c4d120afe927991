// Stands in for the enum LogType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum LogType
    {
        UserTestAbort = 0,
        UserTestFail = 1,
        UserTestSuccess = 2,
        UserTestTimeOut = 3
    }
}
