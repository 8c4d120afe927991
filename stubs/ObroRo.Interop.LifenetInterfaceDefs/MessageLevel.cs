// Stands in for the enum MessageLevel of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum MessageLevel
    {
        Error = 0,
        MSGLVL_INFORMATIVE = 1,
        MSGLVL_OFF = 2,
        MSGLVL_USERINFO = 3,
        MSGLVL_WARNING = 4
    }
}
