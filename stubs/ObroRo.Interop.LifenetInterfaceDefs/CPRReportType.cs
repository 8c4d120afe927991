// Stands in for the enum CPRReportType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CPRReportType
    {
        ByMinute = 0,
        ByPeriod = 1,
        TrueCPR = 2
    }
}
