// Stands in for the enum LocationType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum LocationType
    {
        Mobile = 0,
        NotSpecified = 1,
        Stationary = 2,
        UndefinedX = 3
    }
}
