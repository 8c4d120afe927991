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
        LN_CONTSUMMARY_REPORTS = 4096,
        LN_TESTLOG_REPORTS = 8192,
        LN_TRENDSUMMARY_REPORTS = 65536,
        LN_COMPRESSIONSUMMARY_REPORTS = 262144,
        LNPrintedReport_TrueCpr_Continuous = 1048576,
        LN_CPRTIMESUMMARY_REPORTS = 2097152,
        LN_CPRSUMMARY_REPORTS = 4194304
    }
}
