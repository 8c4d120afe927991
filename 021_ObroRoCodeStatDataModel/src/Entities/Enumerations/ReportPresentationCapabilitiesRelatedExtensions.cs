using System;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Maps each report type to what the UI may do with it. IsPrintable and IsDrawable both derive
    /// from GetPresentationCapabilities, so a new report type needs a case only in that method.
    /// </summary>
    public static class ReportPresentationCapabilitiesRelatedExtensions
    {
        public static ReportPresentationCapabilities GetPresentationCapabilities(this ReportType reportType)
        {
            switch (reportType)
            {
                case ReportType.Unknown:
                case ReportType.CprMetrics:
                    return ReportPresentationCapabilities.None;

                case ReportType.AED30Statistics:
                case ReportType.AED50Statistics:
                case ReportType.DSCMenu:
                case ReportType.RescueCodeSData:
                case ReportType.DSCChecks:
                case ReportType.CDOMenu:
                case ReportType.DSCDefibrillations:
                case ReportType.DSCDefibrillationsSummary:
                case ReportType.DSCEShocksSummary:
                case ReportType.CPRTransAndPerfSummary:
                case ReportType.CPRTransAndPerfDetails:
                case ReportType.CDOChecks:
                case ReportType.ShockDelivery:
                case ReportType.CDODefibrillations:
                case ReportType.CprAnalysis:
                    return ReportPresentationCapabilities.PrintAndDraw;

                case ReportType.EventReview:
                case ReportType.ServiceReview:
                    return ReportPresentationCapabilities.PrintOnly;

                // The configuration is read on every call, so ContinuousCPR follows the current
                // ZEnable setting instead of a value fixed at startup.
                case ReportType.ContinuousCPR:
                    return ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.DeviceReportSettings.ContinuousViewerConfig.ZEnable
                               ? ReportPresentationCapabilities.PrintAndDraw
                               : ReportPresentationCapabilities.None;

                // A ReportType member with no case here throws, and that also makes IsPrintable
                // and IsDrawable throw.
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

                // An unrecognised capability value throws rather than being treated as not
                // printable.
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
