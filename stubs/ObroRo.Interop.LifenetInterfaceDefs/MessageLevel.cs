// Stands in for the enum MessageLevel of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum MessageLevel
    {
        MSGLVL_OFF = 0,
        MSGLVL_USERINFO = 1,
        MSGLVL_INFORMATIVE = 2,
        MSGLVL_WARNING = 3
    }
}
