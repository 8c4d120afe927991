// Stand-in for ObroRo.Interop.LifeNetDownloadWizard (interop of the suite's native device download wizard, not
// available here): how a wizard run ended. The values are those of the SDK's SdkActionResult, which is cast from it.
namespace ObroRo.Interop.LifeNetDownloadWizard
{
    public enum LNWizardResult
    {
        LNWizardResultCanceled = 2,
        LNWizardResultFailed = 3
    }
}
