// Stands in for the enum CPRViewPeriodShading of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CPRViewPeriodShading
    {
        CPRShadeDefault = 0,
        CPRShadeAlternate = 1
    }
}
