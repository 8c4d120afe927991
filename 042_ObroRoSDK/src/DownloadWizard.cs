/*
 * COM-visible wrapper that runs the native download wizard on a dedicated STA thread, blocks the
 * caller until it finishes, then returns the wizard's result as SdkActionResult. While the wizard
 * runs, each converted device record raises CaseDownloaded with the record id and file path, on
 * the wizard's thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifeNetDownloadWizard;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;
using ObroRo.SDK.Types;
using ObroRo.SDK.UI;


namespace ObroRo.SDK
{
    [ComSourceInterfaces(typeof(IDownloadWizardEvents))]
    [Guid("15134A37-17D9-48F4-9B05-58CFC3FAA82A")]
    [ProgId("SDK10.DownloadWizard")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IDownloadWizard))]
    [ComVisible(true)]
    public sealed partial class DownloadWizard : SdkObject, IDownloadWizard
    {
        /// <summary>
        /// Static, so every DownloadWizard instance shares one STA thread and only one call runs at
        /// a time.
        /// </summary>
        private static readonly SingleWindowLauncher SingleWindowLauncher = new SingleWindowLauncher();

        public SdkActionResult ShowWizard(string downloadFolder)
        {
            // Stays Unknown if the wizard action throws before assigning it; that exception goes
            // to UiHelper.HandleException on the launcher thread.
            SdkActionResult sdkActionResult = SdkActionResult.Unknown;
            SingleWindowLauncher.RunInSingleStaThread(() => ShowWizardInternal(downloadFolder, out sdkActionResult));
            // Makes the value written on the STA thread visible to this thread after
            // RunInSingleStaThread returns.
            Thread.MemoryBarrier();
            return sdkActionResult;
        }

        /// <summary>
        /// Runs the native wizard on the launcher's STA thread. The wizard takes its choices from the
        /// download wizard and device communication settings that IDownloadWizardConfiguration edits,
        /// writes each converted record to downloadFolder and reports it through CaseDownloaded. Errors
        /// reported by the wizard are thrown as a DownloadWizardException.
        /// </summary>
        private void ShowWizardInternal(string downloadFolder, out SdkActionResult sdkActionResult)
        {
            var featureSpecificSettings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings;
            var wizard = new LNDownloadWizardClass();
            // Kept in a local so the finally block removes the same delegate it added, even when
            // ShowWizard or the error check throws.
            ILNDownloadWizardEvents_DeviceRecordConvertedEventHandler deviceRecordConverted = OnDeviceRecordConverted;
            wizard.DeviceRecordConverted += deviceRecordConverted;
            try
            {
                var result = wizard.ShowWizard(downloadFolder, featureSpecificSettings.DownloadWizardSettings, featureSpecificSettings.DeviceCommunicationSettings);
                if (!string.IsNullOrEmpty(wizard.Errors))
                {
                    throw new DownloadWizardException(string.Format(LocalizableStrings.ErrorDownloadWizardThrowsException, wizard.Errors));
                }
                // Numeric cast: the wizard's result becomes the SdkActionResult member with the
                // same value.
                sdkActionResult = (SdkActionResult)result;
            }
            finally
            {
                wizard.DeviceRecordConverted -= deviceRecordConverted;
            }
        }

        public event EventHandler<CaseDownloadedEventArgs> CaseDownloaded;
        private void OnDeviceRecordConverted(string dprid, string filePath)
        {
            // Copying the handler first keeps a concurrent unsubscribe from nulling it between the
            // check and the call.
            var handler = CaseDownloaded;
            if (handler != null)
            {
                handler(this, new CaseDownloadedEventArgs(dprid, filePath));
            }
        }
    }
}
