// Stands in for the interface IFilteredReport of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IFilteredReport
    {
        IWaveforms Waveforms { get; }
        IFilterAnnotations FilterAnnotations { get; }
        string FilterVersion { get; }
    }
}
