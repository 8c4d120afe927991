// Stands in for the enum ButtonID of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ButtonID
    {
        eBtnOn = 0,
        eBtnShock = 1,
        eBtnLid = 2,
        eBtnAdultPeds = 3,
        eBtnLanguage = 4
    }
}
