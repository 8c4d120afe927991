// Stands in for the enum CPRViewPeriodShading of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum CPRViewPeriodShading
    {
        CPRShadeAlternate = 0,
        CPRShadeDefault = 1,
        CPRViewShadingOpaque = 2,
        CPR_QUIK_VIEW_PERIOD_SHADE = 3
    }
}
