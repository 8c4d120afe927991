// Stand-in for ObroRo.Interop.LifeNetDownloadWizard (interop of the suite's native device download wizard, not
// available here). The native wizard's dialogs and device drivers can't be had: this one checks the download folder
// it is given, then finds no device to download from, so it converts nothing and ends as cancelled.
using System.IO;

namespace ObroRo.Interop.LifeNetDownloadWizard
{
    public class LNDownloadWizardClass
    {
        private string _errors = string.Empty;

        /// <summary>
        /// Runs the wizard modally. Converted case files are written to downloadFolder; the wizard takes its choices
        /// (default device and patient, what to skip, what to edit) from the download wizard and device communication
        /// settings it is given.
        /// </summary>
        public LNWizardResult ShowWizard(string downloadFolder, object downloadWizardSettings, object devCommSettings)
        {
            _errors = string.Empty;
            if (string.IsNullOrEmpty(downloadFolder) || !Directory.Exists(downloadFolder))
            {
                _errors = "The download folder '" + downloadFolder + "' does not exist.";
                return LNWizardResult.LNWizardResultFailed;
            }

            // No device is reachable, so no record is downloaded and DeviceRecordConverted is never raised.
            return LNWizardResult.LNWizardResultCanceled;
        }

        /// <summary>The errors reported by the last run, one a line; empty when there were none.</summary>
        public string Errors
        {
            get { return _errors; }
        }

        public event ILNDownloadWizardEvents_DeviceRecordConvertedEventHandler DeviceRecordConverted;
    }
}
