// Stands in for the enum ButtonID of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum ButtonID
    {
        AdultPeds = 0,
        Language = 1,
        Lid = 2,
        OnOff = 3,
        Shock = 4,
        eBtnAdultPeds = 5,
        eBtnLanguage = 6,
        eBtnLid = 7,
        eBtnOn = 8,
        eBtnShock = 9
    }
}
