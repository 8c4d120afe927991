/*
 * Declares Download Wizard choices: a default device and a default patient for each device family,
 * each paired with a skip flag, the incident data editing and case list refresh modes, TrueCPR log
 * and audio options, and LP CR2 settings. Each LP CR2 value has an IsUIEnabled flag beside it.
 * IncidentDataList and InstructionReplacements are read-only, so callers edit the returned
 * collections rather than replace them.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    /// <summary>
    /// 
    ///  Provides download configuration defaults for localized behaviors in Download Wizard
    ///  
    /// </summary>
    [Guid("811062D0-8253-471B-8B40-FAFFF25F00EE")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDownloadWizardSettings : ISettingsBag
    {
        LNDefaultDevice DefaultDevice { get; set;}
        bool SkipDeviceSelection { get; set;}
        LNDefaultPatient DefaultTrueCPRPatient { get; set;}
        bool SkipTrueCPRPatientSelection { get; set;}
        LNDefaultPatient DefaultLpPatient { get; set;}
        bool SkipLpPatientSelection { get; set;}
        LNEditIncidentData EditIncidentData { get; set;}
        LNCaseListRefresh RefreshCaseList { get; set;}

        IIncidentDataList IncidentDataList { get; }
        IDownloadInstructionReplacements InstructionReplacements { get;}
        bool DeleteTrueCPRLogsAfterDownload { get; set;}
        bool DisplayTrueCPRDiagnosticLogs { get; set;}
        bool EnableAudioDownload { get; set; }

        LNTransmitPatientData LpCr2TransmitPatientDataMode { get; set; }
        bool IsUIEnabledLpCr2TransmitPatientDataMode { get; set; }
        bool LpCr2DisplayPadsOnEventOnly  { get;set;}
        bool IsUIEnabledLpCr2DisplayPadsOnEventOnly { get; set; }
    }
}
