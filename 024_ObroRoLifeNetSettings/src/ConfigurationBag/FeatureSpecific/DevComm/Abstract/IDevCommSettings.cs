/*
 * Device communication settings. It holds default acquisition protocol ids, file and sheet name
 * formats, backup locations and a device identification map. Feature switches are stored as ints
 * or bools, alongside a download time limit. Two retroactive mode members are hidden from COM.
 */
#region

using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Formatter.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract
{
    [ComVisible(true)]
    [Guid("8C1A6594-01D3-4C87-8A3F-16BB65F82377")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    // ReSharper disable once InconsistentNaming
    public interface IDevCommSettings : ISettingsBag
    {
        string[] DefaultDeviceAcquisitionProtocolIds { get; set; }

        /// <summary>
        /// Name formats are IFormatStringSet values from the Formatter namespace and are replaced
        /// as a whole through the setter.
        /// </summary>
        IFormatStringSet SaveFileNameFormat { get; set; }

        IFormatStringSet CaseListSheetNameFormat { get; set; }

        ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract.IEnumStringList DeviceAcquisitionBackupLocations { get; }

        /// <summary>
        /// Device identification maps string keys to integer values through IStringToIntMap.
        /// </summary>
        IStringToIntMap DeviceIdentification { get; }

        string HelpFile { get; set; }

        /// <summary>
        /// These enabled switches and communication modes are ints, while the later flags, starting
        /// with the Nihon Kohden prompt, are bool.
        /// </summary>
        int SaveQuickViewEnabled { get; set; }

        int WalkawayEnabled { get; set; }

        int WalkawayDeviceCommunicationMode { get; set; }

        int QuickViewReportEnabled { get; set; }

        int QuickViewReportDeviceCommunicationMode { get; set; }

        bool NihonKohdenOscarDevicePromptForNewTestEnabled { get; set; }

        bool SuppressTimeoutWarningWhileAcquiringFromLp1000Enabled { get; set; }

        bool DisplayNotFoundPromptWhenConfiguringLp1000 { get; set; }

        bool SyncCommandEnabled { get; set; }

        // DISPID_RETROMODE_IN_USE 
        bool RetroactiveModeInUse { get; set; }

        // DISPID_COPY_CASDATATO_CLIPBOARD_AT_EXIT 
        bool CopyCaseDataToClipboardAtExit { get; set; }

        bool DoNotShowDataLostDuringDownload { get; set; }

        /// <summary>
        /// The download limit is an int in minutes, with no range declared.
        /// </summary>
        int MaximumAllowedDownloadTimeInMinutes { get; set; }

        /// <summary>
        /// ComVisible(false) keeps the expiration date and its reset out of the COM view of the
        /// interface, so only .NET callers can read or reset it.
        /// </summary>
        [ComVisible(false)]
        DateTime RetroactiveExpirationDate { get; }

        [ComVisible(false)]
        void ResetRetroactiveExpirationDate();
    }
}
