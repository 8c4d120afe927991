// Stands in for the enum ImpedanceView of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ImpedanceView
    {
        IMPEDANCE_VIEW_INFO = 0,
        ImpedanceViewC = 1,
        ImpedanceViewOFF = 2,
        ImpedanceViewV = 3,
        ImpedanceView_Waveform = 4,
        Off = 5,
        Trends = 6
    }
}
