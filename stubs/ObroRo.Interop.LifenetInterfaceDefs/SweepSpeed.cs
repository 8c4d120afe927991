// Stands in for the enum SweepSpeed of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum SweepSpeed
    {
        SS_Error = 0,
        SWEEP_25mmPerSec = 1,
        SWEEP_50mmPerSec = 2,
        SWEEP_SPEED_DEFAULT = 3,
        SWEEP_SPEED_UNKNOWN = 4,
        Speed25mmPerSec = 5,
        Speed50mmPerSec = 6,
        SweepSpeed180000 = 7,
        SweepSpeed3000 = 8
    }
}
