/*
 * Answers per-type questions about ReportType: a sort priority, whether CPR data or a CVDAC result
 * may be attached, and which printed-report category the type maps to. Each method is a plain
 * switch or comparison on its argument, with no shared state.
 */
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class ReportTypeExtensions
    {
        /// <summary>
        /// Only the relative order matters: REPORT_TYPE_CONTINUOUS_SUMMARY 3, REPORT_TYPE_TYPE85 2,
        /// REPORT_TYPE_CONTINUOUS_COMPLETE 1, REPORT_TYPE_AUDIT -1, and every other known type 0.
        /// </summary>
        public static int GetSortOrderPriority(this ReportType type)
        {
            switch (type)
            {
                case ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY:
                    return 3;

                case ReportType.REPORT_TYPE_TYPE85:
                    return 2;

                case ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE:
                    return 1;

                case ReportType.REPORT_TYPE_AUDIT:
                    return -1;

                // In this method None is the only value that throws. Any other type outside the
                // listed cases, including future enum members, gets priority 0.
                case ReportType.None:
                    throw new ArgumentOutOfRangeException("type");

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only these three types accept CPR data. AllowsCVDACResult is narrower and allows only
        /// REPORT_TYPE_CONTINUOUS_SUMMARY.
        /// </summary>
        public static bool AllowsCPRData(this ReportType reportType)
        {
            return reportType == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY ||
                   reportType == ReportType.REPORT_TYPE_TREND_SUMMARY ||
                   reportType == ReportType.REPORT_TYPE_TYPE85;
        }

        /// <summary>
        /// Any type that passes this check also passes AllowsCPRData, because
        /// REPORT_TYPE_CONTINUOUS_SUMMARY is accepted by both.
        /// </summary>
        public static bool AllowsCVDACResult(this ReportType reportType)
        {
            return reportType == ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY;
        }

        /// <summary>
        /// Maps a report type to its printed-report category. Unlike GetPresentationCapabilities,
        /// this method never throws: unmatched values go to Unknown.
        /// </summary>
        public static LNPrintedReportType ToLNPrintedReportType(this ReportType reportType)
        {
            switch (reportType)
            {
                // These nine types all map to Static, so the mapped value cannot tell them apart.
                case ReportType.REPORT_TYPE_SHOCK:
                case ReportType.REPORT_TYPE_PACE:
                case ReportType.REPORT_TYPE_ANALYSIS:
                case ReportType.REPORT_TYPE_CHECK_PATIENT:
                case ReportType.REPORT_TYPE_ALARM:
                case ReportType.REPORT_TYPE_PRINTER:
                case ReportType.REPORT_TYPE_ANNOTATION:
                case ReportType.REPORT_TYPE_INITIAL_RHYTHM:
                case ReportType.REPORT_TYPE_ANALYSIS_END:
                    return LNPrintedReportType.Static;

                case ReportType.REPORT_TYPE_STANDARD:
                    return LNPrintedReportType.LN_CODESUMMARY_REPORTS;

                // Test log and TRUE_CPR_SYSTEM share one category, just as they share PrintOnly in
                // GetPresentationCapabilities.
                case ReportType.REPORT_TYPE_TEST_LOG:
                case ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM:
                    return LNPrintedReportType.LN_TESTLOG_REPORTS;

                case ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE:
                    return LNPrintedReportType.LN_CONTINUOUS_REPORTS;

                case ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY:
                    return LNPrintedReportType.LN_CONTSUMMARY_REPORTS;

                case ReportType.REPORT_TYPE_TWELVE_LEAD:
                    return LNPrintedReportType.LN_TWELVELEAD_REPORTS;

                case ReportType.REPORT_TYPE_TREND_SUMMARY:
                    return LNPrintedReportType.LN_TRENDSUMMARY_REPORTS;

                // Unknown, REPORT_TYPE_AUDIT, REPORT_TYPE_TYPE85 and any unlisted type fall through to
                // LNPrintedReportType.Unknown rather than throwing.
                default:
                    return LNPrintedReportType.Unknown;
            }
        }
    }
}
