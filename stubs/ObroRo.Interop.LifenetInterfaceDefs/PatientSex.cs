// Stands in for the enum PatientSex of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum PatientSex
    {
        FemaleUI = 0,
        MaleUI = 1,
        UnknownUI = 2
    }
}
