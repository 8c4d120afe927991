// Stands in for the enum PatientRace of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum PatientRace
    {
        African_American = 0,
        American_Or_Alaskan_Native = 1,
        Asian = 2,
        Caucasian = 3,
        Hispanic = 4,
        Unspecified = 5
    }
}
