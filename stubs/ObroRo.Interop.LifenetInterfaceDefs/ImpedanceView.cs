// Stands in for the enum ImpedanceView of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ImpedanceView
    {
        ImpedanceViewOFF = 0,
        ImpedanceViewC = 1,
        ImpedanceViewV = 2,
        Trends = 3,
        ImpedanceView_Waveform = 4,
        IMPEDANCE_VIEW_INFO = 5
    }
}
