// Stands in for the enum TwelveLeadType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TwelveLeadType
    {
        Standard = 0,
        Cabrera = 1,
        TwelveLeadTypeNone = 2
    }
}
