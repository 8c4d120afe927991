// Stands in for the enum UserRolesEnum of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum UserRolesEnum
    {
        USER_ADMIN_MODE = 0,
        USER_SESSION_MODE = 1
    }
}
