/*
 * Data entry behaviour. Boolean toggles decide which master lists show and which records users may
 * add, alongside two string arrays. Maps and lists cover case indicators, new-case reasons, backup
 * locations, master sites and weather. Several of these are methods rather than properties, and
 * some take a useTempStorage flag.
 */
#region

using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract
{
    [ComVisible(true)]
    [Guid("472767E9-EA44-4562-9C8D-5214F8066D3A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDataEntrySettings : ISettingsBag
    {
        //DISPID_SURPRESS_INITIAL_BTN
        bool SuppressInitialButton { get; set; }
        
        //DISPID_AUTO_CREATE_EVENTS
        bool AutoCreateEvents { get; set; }
        
        //DISPID_ALWAYS_USE_MASTER_LIST
        bool AlwaysUseMasterList { get; set; }
        
        //DISPID_DISPLAY_WEATHER_MASTER_LIST
        bool DisplayWeatherMasterList { get; set; }
        
        //DISPID_DISPLAY_CARECENTER_MASTER_LIST
        bool DisplayCarecenterMasterList { get; set; }
        
        //DISPID_DISPLAY_MASTER_PATIENT_LIST
        bool DisplayMasterPatientList { get; set; }
        
        //DISPID_DISPLAY_MASTER_SCENE_LIST
        bool DisplayMasterSceneList { get; set; }
        
        //DISPID_SOURCE_MASTER_LIST_FIRST
        bool SourceMasterListFirst { get; set; }
        
        //DISPID_ALLOW_ADD_WEATHER
        bool AllowAddWeather { get; set; }
        
        //DISPID_ALLOW_ADD_PATIENTS
        bool AllowAddPatients { get; set; }
        
        //DISPID_ALLOW_ADD_SITES
        bool AllowAddSites { get; set; }
        
        //DISPID_ALLOW_ADD_MASTER_SITES
        bool AllowAddMasterSites { get; set; }
        
        //DISPID_ALLOW_ADD_CARE_CENTERS
        bool AllowAddCareCenters { get; set; }
        
        //DISPID_ALLOW_ADD_MASTER_PATIENTS
        bool AllowAddMasterPatients { get; set; }
        
        //DISPID_ALLOW_ADD_MASTER_SCENE_LOCATIONS
        bool AllowAddMasterSceneLocations { get; set; }
        
        //DISPID_ADD_ATTACHMENTS_OPENS_CAMERA
        bool AddAttachmentsOpensCamera { get; set; }
        
        //DISPID_OUTCOME_FINALTREATMENT_INITIALRHYTHM_CHANGE
        string[] OutcomeFinalTreatmentInitialRhythmChange { get; set; }
        
        //DISPID_NCA_CSA_PROMPT
        string[] NcaCsaPrompt { get; set; }

        /// <summary>
        /// Case indicator names are a property, while new-case reasons and master sites, also
        /// IStringToIntMap, come from methods.
        /// </summary>
        ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract.IStringToIntMap SwitchCaseIndicatorNames { get; }

        IStringToIntMap GetNewCaseReasons();

        /// <summary>
        /// A list of backup locations for case report files, editable through IEnumStringList add
        /// and remove.
        /// </summary>
        IEnumStringList CaseReportsFileBackupLocations { get; }
        
        /// <summary>
        /// The useTempStorage flag here matches the one SaveMasterSite takes.
        /// </summary>
        IStringToIntMap GetMasterSites(bool useTempStorage);
        
        /// <summary>
        /// Weather is a method returning IEnumStringList, unlike CaseReportsFileBackupLocations,
        /// which is a property.
        /// </summary>
        IEnumStringList Weather();
        
        /// <summary>
        /// Both the original modification date passed in and the result are nullable DateTime, so
        /// callers must allow for a null result.
        /// </summary>
        DateTime? SaveMasterSite(DateTime? originalSiteModifiedDate, int masterSiteId, bool useTempStorage);
    }
}
