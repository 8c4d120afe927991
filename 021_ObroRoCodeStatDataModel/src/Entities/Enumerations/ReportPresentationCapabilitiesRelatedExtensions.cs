/*
 * Classifies each report type as printable, drawable, both or neither. GetPresentationCapabilities
 * holds the mapping, and IsPrintable and IsDrawable switch on its result, so changing the mapping
 * changes both answers. REPORT_TYPE_TYPE85 is resolved from the application configuration through
 * the service locator, so that path needs a registered IConfigurationService.
 */
using System;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class ReportPresentationCapabilitiesRelatedExtensions
    {
        public static ReportPresentationCapabilities GetPresentationCapabilities(this ReportType reportType)
        {
            switch (reportType)
            {
                // None and audit reports can be neither printed nor drawn, so IsPrintable and
                // IsDrawable both return false for them.
                case ReportType.None:
                case ReportType.REPORT_TYPE_AUDIT:
                    return ReportPresentationCapabilities.None;

                case ReportType.REPORT_TYPE_SHOCK:
                case ReportType.REPORT_TYPE_PACE:
                case ReportType.REPORT_TYPE_ANALYSIS:
                case ReportType.REPORT_TYPE_CHECK_PATIENT:
                case ReportType.REPORT_TYPE_ALARM:
                case ReportType.REPORT_TYPE_STANDARD:
                case ReportType.REPORT_TYPE_PRINTER:
                case ReportType.REPORT_TYPE_ANNOTATION:
                case ReportType.REPORT_TYPE_INITIAL_RHYTHM:
                case ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY:
                case ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE:
                case ReportType.REPORT_TYPE_ANALYSIS_END:
                case ReportType.REPORT_TYPE_TWELVE_LEAD:
                case ReportType.REPORT_TYPE_TRUE_CPR:
                case ReportType.REPORT_TYPE_TREND_SUMMARY:
                    return ReportPresentationCapabilities.PrintAndDraw;

                // These types are printable but not drawable: IsPrintable returns true and
                // IsDrawable returns false.
                case ReportType.REPORT_TYPE_TEST_LOG:
                case ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM:
                    return ReportPresentationCapabilities.PrintOnly;

                // The configuration is read on every call, so REPORT_TYPE_TYPE85 follows the current
                // ZEnable setting instead of a value fixed at startup.
                case ReportType.REPORT_TYPE_TYPE85:
                    return ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.DeviceReportSettings.ContinuousViewerConfig.ZEnable
                               ? ReportPresentationCapabilities.PrintAndDraw
                               : ReportPresentationCapabilities.None;

                // Any ReportType value not listed, including a newly added enum member, throws
                // here rather than getting a default capability. A new report type must therefore
                // be added to this switch before IsPrintable or IsDrawable can be called on it.
                default:
                    throw new ArgumentOutOfRangeException("reportType");
            }
        }

        public static bool IsPrintable(this ReportType reportType)
        {
            switch (reportType.GetPresentationCapabilities())
            {
                case ReportPresentationCapabilities.None:
                    return false;

                case ReportPresentationCapabilities.PrintOnly:
                case ReportPresentationCapabilities.PrintAndDraw:
                    return true;

                // Reached only if GetPresentationCapabilities returns a value other than the three
                // handled here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static bool IsDrawable(this ReportType reportType)
        {
            switch (reportType.GetPresentationCapabilities())
            {
                case ReportPresentationCapabilities.None:
                case ReportPresentationCapabilities.PrintOnly:
                    return false;

                case ReportPresentationCapabilities.PrintAndDraw:
                    return true;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
