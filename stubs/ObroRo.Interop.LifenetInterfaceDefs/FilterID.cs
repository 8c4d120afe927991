// Stands in for the enum FilterID of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum FilterID
    {
        FLTRID_12_LEAD = 0,
        FLTRID_CODE_SUMMARY = 1
    }
}
