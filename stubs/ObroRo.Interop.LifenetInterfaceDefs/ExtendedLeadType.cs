// Stands in for the enum ExtendedLeadType of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ExtendedLeadType
    {
        BackColor = 0,
        GridColor = 1,
        PauseIndicator = 2,
        RecoilIndicator = 3,
        TargetZone = 4,
        TextColor = 5
    }
}
