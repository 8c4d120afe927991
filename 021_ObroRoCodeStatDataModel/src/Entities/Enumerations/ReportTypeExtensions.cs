using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class ReportTypeExtensions
    {
        /// <summary>
        /// Only the relative order matters: CPRTransAndPerfSummary 3, ContinuousCPR 2,
        /// CPRTransAndPerfDetails 1, CprMetrics -1, and every other known type 0.
        /// </summary>
        public static int GetSortOrderPriority(this ReportType type)
        {
            switch (type)
            {
                case ReportType.CPRTransAndPerfSummary:
                    return 3;

                case ReportType.ContinuousCPR:
                    return 2;

                case ReportType.CPRTransAndPerfDetails:
                    return 1;

                case ReportType.CprMetrics:
                    return -1;

                // Unknown has no rank and throws, whereas ToLNPrintedReportType maps it to
                // LNPrintedReportType.Unknown.
                case ReportType.Unknown:
                    throw new ArgumentOutOfRangeException("type");

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only these three types accept CPR data. AllowsCVDACResult is narrower and allows only
        /// CPRTransAndPerfSummary.
        /// </summary>
        public static bool AllowsCPRData(this ReportType reportType)
        {
            return reportType == ReportType.CPRTransAndPerfSummary ||
                   reportType == ReportType.CprAnalysis ||
                   reportType == ReportType.ContinuousCPR;
        }

        public static bool AllowsCVDACResult(this ReportType reportType)
        {
            return reportType == ReportType.CPRTransAndPerfSummary;
        }

        public static LNPrintedReportType ToLNPrintedReportType(this ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.AED30Statistics:
                case ReportType.AED50Statistics:
                case ReportType.DSCMenu:
                case ReportType.RescueCodeSData:
                case ReportType.DSCChecks:
                case ReportType.DSCDefibrillations:
                case ReportType.DSCDefibrillationsSummary:
                case ReportType.DSCEShocksSummary:
                case ReportType.CDOChecks:
                    return LNPrintedReportType.AEDStatsForm;

                case ReportType.CDOMenu:
                    return LNPrintedReportType.CaseSummaryForm;

                case ReportType.EventReview:
                case ReportType.ServiceReview:
                    return LNPrintedReportType.DeviceInfoForm;

                case ReportType.CPRTransAndPerfDetails:
                    return LNPrintedReportType.CPRPullTabReportForm;

                case ReportType.CPRTransAndPerfSummary:
                    return LNPrintedReportType.CPRReviewForm;

                case ReportType.ShockDelivery:
                    return LNPrintedReportType.ShockAssessmentReportForm;

                case ReportType.CprAnalysis:
                    return LNPrintedReportType.CPRTrendsReportForm;

                // Unknown, CprMetrics, ContinuousCPR and any unlisted type fall through to
                // LNPrintedReportType.Unknown rather than throwing.
                default:
                    return LNPrintedReportType.Unknown;
            }
        }
    }
}
