// Stands in for the interface IEventTemplate of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IEventTemplate
    {
        int PreEventSamples { get; set; }
        int PostEventSamples { get; set; }
        int PreResearchSamples { get; set; }
        int PostResearchSamples { get; set; }
    }
}
