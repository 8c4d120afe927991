// Stands in for the enum EntryResultStatus of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum EntryResultStatus
    {
        Fail = 0,
        Go = 1,
        Invalid = 2,
        NoGo = 3,
        NotReady = 4,
        OffLine = 5,
        OnLine = 6,
        Pass = 7,
        Ready = 8,
        TestNotCompleted = 9,
        Unknown = 10,
        Valid = 11
    }
}
