// Stands in for the enum LocationType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum LocationType
    {
        NotSpecified = 0,
        Stationary = 1,
        Mobile = 2
    }
}
