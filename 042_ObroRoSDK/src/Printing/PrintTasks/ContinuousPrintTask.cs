/*
 * Prints a continuous device report with a chosen grid count per page, time range and set of
 * visible channel regions. The constructor only stores these options and decides once whether CV
 * events are shown. BeforeBeginPrint pushes them onto the internal report printer and then runs
 * the base hook. BeginPrint calls that hook ahead of BeginPrintInternal, so the settings are in
 * place before pages are laid out.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.SDK.Resources;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;

namespace ObroRo.SDK.Printing.PrintTasks
{
    /// <summary>
    /// A print task to print any report from LifePak device.
    /// </summary>
    internal class ContinuousPrintTask : DeviceReportPrintTask
    {
        #region Fields

        private readonly int _gridsPerPage;

        private readonly DateTime _startTime;
        private readonly DateTime _endTime;
        private readonly SdkLifepakReportChannels _sdkLifePakReportChannels;
        private readonly bool _showCvEvents;

        #endregion

        #region Constructors

        public ContinuousPrintTask(IReportEntity reportEntity, LNPrintedReportType printedReportType, SdkLifepakReportChannels sdkLifePakReportChannels, int gridsPerPage, DateTime startTime, DateTime endTime)
            : base(reportEntity, printedReportType, false)
        {
            _gridsPerPage = gridsPerPage;
            _startTime = startTime;
            _endTime = endTime;
            _sdkLifePakReportChannels = sdkLifePakReportChannels;

            // CV events are shown only for the LN_CONTINUOUS_REPORTS type and only if the Events
            // feature is enabled in the feature key. The key is read here, so a later change to it
            // does not affect an existing task.
            _showCvEvents = printedReportType == LNPrintedReportType.LN_CONTINUOUS_REPORTS && ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.Events);
        }

        #endregion

        /// <summary>
        /// Called from BeginPrint before the pages are produced, so every page uses these settings.
        /// </summary>
        protected override void BeforeBeginPrint()
        {
            var printer = GetInternalReportPrinter();
            printer.SetGridsPerPage(_gridsPerPage);
            printer.SetDateTimeRange(_startTime, _endTime);
            printer.SetCVEventsVisibility(_showCvEvents);

            // Every region except Unknown is set explicitly: visible when its bit is in the mask,
            // hidden otherwise. Unknown is skipped because HasFlag(Unknown) is always true.
            var printedReportRegions = Enum.GetValues(typeof(SdkLifepakReportChannels));
            // Enum.GetValues yields each named value, so with a mask of two regions those two are
            // shown and every other named region is hidden.
            foreach (SdkLifepakReportChannels printedReportRegion in printedReportRegions)
            {
                if (printedReportRegion != SdkLifepakReportChannels.Unknown)
                    printer.SetRegionVisible(printedReportRegion.ToInternalType(), _sdkLifePakReportChannels.HasFlag(printedReportRegion));
            }

            // The base hook runs last, so any work it does already sees the configured printer.
            base.BeforeBeginPrint();
        }
    }
}
