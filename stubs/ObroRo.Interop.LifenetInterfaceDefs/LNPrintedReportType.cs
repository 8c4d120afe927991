// Stands in for the enum LNPrintedReportType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum LNPrintedReportType
    {
        Unknown = 0,
        Static = 2,
        LN_TWELVELEAD_REPORTS = 64,
        LN_CODESUMMARY_REPORTS = 1024,
        LN_CONTINUOUS_REPORTS = 2048,
        LN_CONTSUMMARY_REPORTS = 0x1000,
        LN_TESTLOG_REPORTS = 0x2000,
        LN_TRENDSUMMARY_REPORTS = 0x10000,
        LN_COMPRESSIONSUMMARY_REPORTS = 0x40000,
        LNPrintedReport_TrueCpr_Continuous = 0x100000,
        LN_CPRTIMESUMMARY_REPORTS = 0x200000,
        LN_CPRSUMMARY_REPORTS = 0x400000
    }
}
