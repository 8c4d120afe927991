// Stands in for the enum SweepSpeed of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum SweepSpeed
    {
        SWEEP_SPEED_UNKNOWN = 0,
        SweepSpeed3000 = 3000,
        SWEEP_25mmPerSec = 90000,
        SWEEP_50mmPerSec = 180000
    }
}
