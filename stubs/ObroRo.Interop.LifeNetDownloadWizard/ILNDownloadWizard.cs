// Stand-in for ObroRo.Interop.LifeNetDownloadWizard (interop of the suite's native device download wizard, not
// available here): the wizard that downloads a device's records and converts each into a case file.
namespace ObroRo.Interop.LifeNetDownloadWizard
{
    public interface ILNDownloadWizard
    {
        /// <summary>
        /// Runs the wizard modally. Converted case files are written to downloadFolder; the wizard takes its choices
        /// (default device and patient, what to skip, what to edit) from the download wizard and device communication
        /// settings it is given.
        /// </summary>
        LNWizardResult ShowWizard(string downloadFolder, object downloadWizardSettings, object devCommSettings);

        /// <summary>The errors reported by the last run, one a line; empty when there were none.</summary>
        string Errors { get; }

        event ILNDownloadWizardEvents_DeviceRecordConvertedEventHandler DeviceRecordConverted;
    }
}
