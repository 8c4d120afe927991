// Stands in for the enum CPRReportViewMode of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CPRReportViewMode
    {
        Auto = 0,
        COMPRESSIONS_FIRST = 1,
        CPRREPORTVIEWMODE_NORMAL = 2,
        Mode11 = 3,
        PAUSE_FIRST = 4,
        RealTimeTrendDataViewCompressionsFirst = 5,
        RealTimeTrendDataViewPausesFirst = 6
    }
}
