/*
 * Gathers the typed settings groups for each feature area into one bag, reached through
 * IProductConfiguration.FeatureSpecificSettings. Every group interface returned here also derives
 * from ISettingsBag. So each group carries its own dirty flag, Reload and Save alongside the ones
 * on this parent.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Buckle.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAndDeviceFile.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAutoProcess.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseReports.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract
{
    [Guid("F90FC569-7873-4949-B8B5-762FA62FDEA1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]    
    public interface IFeatureSpecificSettings : ISettingsBag
    {
        /// <summary>
        /// The database group is exposed under the name MasterDatabase, not under its interface
        /// name.
        /// </summary>
        IDatabaseSettings MasterDatabase { get; }
        
        IImportingSettings ImportingSettings { get; }

        IDownloadWizardSettings DownloadWizardSettings { get; }

        IDownloadSettings DownloadSettings { get; }

        /// <summary>
        /// Device communication settings appear under a longer name than their IDevCommSettings
        /// interface.
        /// </summary>
        IDevCommSettings DeviceCommunicationSettings { get; }

        IDTClientSettings DTClientSettings { get; }
        IDataEntrySettings DataEntrySettings { get; }        

        /// <summary>
        /// Device reports and case reports use separate interfaces; case reports are
        /// IReportSettings under the name CaseReportSettings.
        /// </summary>
        IDeviceReportSettings DeviceReportSettings { get; }

        IReportSettings CaseReportSettings { get; }

        ISessionSecuritySettings SessionSecuritySettings { get; }

        ICaseAutoProcessSettings CaseAutoProcessSettings { get; }
        
        /// <summary>
        /// Display and print share IColorSchemasConfig, so the same set of integer element values
        /// is kept twice, once for each output.
        /// </summary>
        IColorSchemasConfig DisplayColorSchemasConfig { get; }

        IColorSchemasConfig PrintColorSchemasConfig { get; }
        
        /// <summary>
        /// ColorSchemas holds the named schemas themselves, while the two configs above hold
        /// per-element integer values.
        /// </summary>
        IColorSchemas ColorSchemas { get; }

        /// <summary>
        /// FeatureInfo is an IFeature, whose default string-keyed indexer returns sub-objects
        /// marshaled as IDispatch.
        /// </summary>
        IFeature FeatureInfo { get; }
        
        /// <summary>
        /// The CPR analysis group nests further sub-bags for SAC, CPR and True CPR configuration.
        /// </summary>
        ICprAnalysisSettings CPRAnalysisSettings { get; }
        
        ICalibrationSettings Calibration { get; }
        
        ICaseAndDeviceFileSettings CaseAndDeviceFileSettings { get; }
        
        IMeasurementUnits MeasurementUnits { get; }

        IDirCaseListSettings DirCaseListSettings { get; }

        /// <summary>
        /// Buckle settings hold a session name check switch, a user name and a configuration path.
        /// </summary>
        IBuckleSettings BuckleSettings { get; }
        
        IExporterPresetsSettingsBag ExporterPresetsSettings { get; }
        
        IGeneralSettings GeneralSettings { get; }
    }
}
