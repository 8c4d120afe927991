using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;
using ObroRo.TrueCPRViewCtrl;

namespace ObroRo.SDK.Printing.PrintTasks
{
    /// <summary>
    /// A print task to print TrueCPR continuous report
    /// </summary>
    internal class TrueCPRContinuousPrintTask : DeviceReportPrintTask
    {
        #region Fields

        private readonly SdkTrueCPRChannels _sdkTrueCPRChannels;

        #endregion

        #region Constructors

        public TrueCPRContinuousPrintTask(IReportEntity reportEntity, SdkTrueCPRChannels sdkTrueCprChannels)
            : base(reportEntity, LNPrintedReportType.LNPrintedReport_TrueCpr_Continuous, false)
        {
            _sdkTrueCPRChannels = sdkTrueCprChannels;
        }

        #endregion

        protected override void BeforeBeginPrint()
        {
            var printer = GetInternalReportPrinter();
            // Each print run gets a fresh viewer.
            var trueCprViewer = new TrueCPRViewer();
            printer.SetSourceTrueCPRViewer(trueCprViewer);

            // Unknown is skipped because HasFlag(Unknown) is always true. Every other channel is set
            // explicitly. A channel is visible when its bit is in the mask and hidden otherwise. A
            // mask holding two channels shows those two and hides the rest.
            var channels = Enum.GetValues(typeof(SdkTrueCPRChannels)).OfType<SdkTrueCPRChannels>();
            foreach (var channel in channels.Where(channel => channel != SdkTrueCPRChannels.Unknown))
            {
                printer.SetTrueCPRChannelVisible(channel.ToInternalType(), _sdkTrueCPRChannels.HasFlag(channel));
            }
            base.BeforeBeginPrint();
        }
    }
}
