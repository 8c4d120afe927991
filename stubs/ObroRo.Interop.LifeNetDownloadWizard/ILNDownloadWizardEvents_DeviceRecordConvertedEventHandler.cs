// Stand-in for ObroRo.Interop.LifeNetDownloadWizard (interop of the suite's native device download wizard, not
// available here): the handler of the event raised for each downloaded device record written as a case file.
namespace ObroRo.Interop.LifeNetDownloadWizard
{
    public delegate void ILNDownloadWizardEvents_DeviceRecordConvertedEventHandler(string dprId, string filePath);
}
