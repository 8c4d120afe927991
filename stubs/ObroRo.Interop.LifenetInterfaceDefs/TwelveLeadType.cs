// Stands in for the enum TwelveLeadType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TwelveLeadType
    {
        CABRERA = 0,
        Cabrera = 1,
        STANDARD = 2,
        Standard = 3,
        TYPE_STANDARD = 4,
        TwelveLeadTypeNone = 5
    }
}
