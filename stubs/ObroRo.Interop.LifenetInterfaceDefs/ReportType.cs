// Stands in for the enum ReportType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ReportType
    {
        None = 0,
        REPORT_TYPE_SHOCK = 1,
        REPORT_TYPE_PACE = 2,
        REPORT_TYPE_ANALYSIS = 3,
        REPORT_TYPE_CHECK_PATIENT = 4,
        REPORT_TYPE_ALARM = 5,
        REPORT_TYPE_TWELVE_LEAD = 6,
        REPORT_TYPE_PRINTER = 7,
        REPORT_TYPE_ANNOTATION = 8,
        REPORT_TYPE_INITIAL_RHYTHM = 9,
        REPORT_TYPE_STANDARD = 10,
        REPORT_TYPE_CONTINUOUS_COMPLETE = 11,
        REPORT_TYPE_CONTINUOUS_SUMMARY = 12,
        REPORT_TYPE_TEST_LOG = 13,
        REPORT_TYPE_TYPE85 = 14,
        REPORT_TYPE_ANALYSIS_END = 15,
        REPORT_TYPE_TREND_SUMMARY = 16,
        REPORT_TYPE_AUDIT = 17,
        REPORT_TYPE_TRUE_CPR = 18,
        REPORT_TYPE_TRUE_CPR_SYSTEM = 19,
        ArrtFull = 20,
        ArrtPartial = 21,
        CPRAnalysisReport = 22,
        CPRAnalysisReport2 = 23,
        EcgFilter = 24,
        EventSummary = 25,
        FRED = 26,
        IModeSummary = 27,
        ManualAuto = 28,
        Medical = 29,
        MissingData = 30,
        NSR = 31,
        REPORT_EPISODE = 32,
        ReportType_PDOFiltered = 33,
        Rhythm = 34,
        Therapy = 35,
        Utstein = 36,
        V_FIB_VT = 37
    }
}
