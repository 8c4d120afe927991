// Stands in for the interface IRegionMapping of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IRegionMapping
    {
        short LeadID { get; set; }
        short RegionNumber { get; set; }
        short Sequence { get; set; }
        int StartSample { get; set; }
        int NumberOfSamples { get; set; }
    }
}
