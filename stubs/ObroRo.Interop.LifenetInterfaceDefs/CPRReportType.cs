// Stands in for the enum CPRReportType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CPRReportType
    {
        ByCase = 0,
        ByMinute = 1,
        ByPeriod = 2,
        COMMCARE_CCTM_V18_COMPRESSIONSUMMARY = 3,
        COMMCARE_CCTM_V18_CPRSUMMARY = 4,
        COMMCARE_CCTM_V18_CPRTIMESUMMARY = 5,
        CPRByMinute = 6,
        CPRByPeriod = 7,
        CPRREPORTTYPE_CPR = 8,
        CPRReportMinute = 9,
        CPRReportPeriod = 10,
        CPRReport_TrueCharge = 11,
        CprMP = 12,
        CprTP = 13,
        CprVBP = 14,
        Interval = 15,
        MINUTE = 16,
        Minute = 17,
        OneMinute = 18,
        PERIOD = 19,
        Period = 20,
        TimePeriod = 21,
        TrueCPR = 22,
        byMinute = 23,
        byPeriod = 24
    }
}
