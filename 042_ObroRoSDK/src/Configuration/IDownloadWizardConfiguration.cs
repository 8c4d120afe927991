using ObroRo.SDK.Types;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Configuration
{    
    /// <summary>
    /// <para>Interface IDownloadWizardConfiguration is hosted by ActiveX control belonging to the External.NET</para>
    /// <para>control assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.DownloadWizardConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("912EDE35-E834-4193-9639-873C84DE8404"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDownloadWizardConfiguration
    {
        #region Properties

        /// <summary>
        /// :self-link:`Which medical device should be selected by default in the DownloadWizard.
        /// <cscsswcdefaultdevice>`
        /// </summary>
        SdkDefaultDevice DefaultDevice { get; set; }

        /// <summary>
        /// :self-link:`Which patient data should be proposed by default when downloading a LIFEPAK.
        /// <cscsswclifepakdefaultpatient>`
        /// </summary>
        SdkLifepakDefaultPatient LifepakDefaultPatient { get; set; }

        /// <summary>
        /// :self-link:`Which patient data should be proposed by default when downloading a TrueCPR.
        /// <cscsswctruecprdefaultpatient>`
        /// </summary>
        SdkTrueCPRDefaultPatient TrueCPRDefaultPatient { get; set; }

        /// <summary>
        /// :self-link:`Whether the Wizard asks the user to confirm the patient data after download.
        /// <cscsswcskiplifepakpatientselection>`
        /// </summary>
        bool SkipLifepakPatientSelection { get; set; }

        /// <summary>
        /// :self-link:`Whether the Wizard asks the user to confirm the patient data after download.
        /// <cscsswcskiptruecprpatientselection>`
        /// </summary>
        bool SkipTrueCPRPatientSelection { get; set; }

        /// <summary>
        /// :self-link:`The country we are in for the CRT target site setting. <cscsswctargetsite>`
        /// </summary>
        string TargetSite { get; set; }

        /// <summary>
        /// :self-link:`Allows editing of device and patient data in CodeStat after downloading.
        /// <cscsswceditdevicedata>`
        /// </summary>
        bool EditDeviceData { get; set; }

        /// <summary>
        /// :self-link:`Sets device and patient data fields that must be filled by the user.
        /// <cscsswcmandatorydevicedatatoedit>`
        /// </summary>
        SdkDeviceDataFields MandatoryDeviceDataToEdit { get; set; }

        /// <summary>
        /// :self-link:`Saves a backup of the downloaded data.
        /// <cscsswcsavecopiesofdownloadeddata>`
        /// </summary>
        bool SaveCopiesOfDownloadedData { get; set; }

        /// <summary>
        /// :self-link:`Read-only peek at the currently selected download folder.
        /// <cscsswcsavedcopiesofdownloadeddatapath>`
        /// </summary>
        string SavedCopiesOfDownloadedDataPath { get; }

        /// <summary>
        /// :self-link:`The folder the Download Wizard will copy downloaded cases to.
        /// <cscsswcdevcommrcvfolderlocation>`
        /// </summary>
        string DevCommRcvFolderLocation { get; set; }

        /// <summary>
        /// :self-link:`Whether the user has the option to download the audio directly as well.
        /// <cscsswcenableaudiodownload>`
        /// </summary>
        bool EnableAudioDownload { get; set; }
        
        #endregion
    }
}
