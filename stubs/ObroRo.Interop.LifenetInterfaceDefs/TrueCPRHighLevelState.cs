// Stands in for the enum TrueCPRHighLevelState of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TrueCPRHighLevelState
    {
        eAlert = 0,
        eDspRecovery = 1,
        eFeedback = 2,
        eInitialization = 3,
        eInitializeService = 4,
        ePostEventReviewSummary = 5,
        eService = 6,
        eShutdown = 7
    }
}
