/*
 * Opens the exporter setup when its signal fires, and resets the signal whether the action ran or
 * failed.
 */
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Interop.LifeNetExporters;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.Presentation
{
    public class ExportSetupDialogLauncher : SignalTriggeredAction<Signal>
    {
        protected override void DoAction(Signal signal)
        {
            IExporters lnExpSetup = (IExporters) new Exporters();
            lnExpSetup.Setup();
            signal.Reset();
        }
        protected override void DoActionFailed(Signal signal)
        {
            signal.Reset();
        }
    }
}
