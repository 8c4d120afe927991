/*
 * Prints a 12-lead report with a chosen layout format, lead type and sweep speed. The constructor
 * converts the SDK values to internal ones once. BeforeBeginPrint applies them to the internal
 * report printer before the base hook runs, so they are set before BeginPrintInternal lays out
 * pages.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;

namespace ObroRo.SDK.Printing.PrintTasks
{
    /// <summary>
    /// A print task to print 12-Lead report
    /// </summary>
    internal class TwelveLeadLeadPrintTask : DeviceReportPrintTask
    {
        #region Fields

        private readonly TwelveLeadFormat _twelveLeadFormat;
        private readonly TwelveLeadType _twelveLeadType;
        private readonly SweepSpeed _reportSweepSpeed;

        #endregion

        #region Constructors

        public TwelveLeadLeadPrintTask(IReportEntity reportEntity, SdkTwelveLeadType sdkTwelveLeadType, SdkTwelveLeadFormat sdkTwelveLeadFormat, SdkSweepSpeed sweepSpeed)
            : base(reportEntity, true)
        {
            // Converting here means an unsupported value fails when the task is built, not during
            // printing.
            _twelveLeadFormat = sdkTwelveLeadFormat.ToInternalType();
            _twelveLeadType = sdkTwelveLeadType.ToOriginalType();
            _reportSweepSpeed = sweepSpeed.ToInternalType();
        }

        #endregion

        protected override void BeforeBeginPrint()
        {
            var printer = GetInternalReportPrinter();
            printer.SetTwelveLeadFormat(_twelveLeadFormat);
            printer.SetTwelveLeadType(_twelveLeadType);
            printer.SetSweepSpeed(_reportSweepSpeed);
            // The settings are applied first, so the base hook and the later layout both see them.
            base.BeforeBeginPrint();
        }
    }
}
