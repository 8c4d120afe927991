/*
 * Exposes the download wizard and device communication settings of a product configuration as SDK
 * properties, converting between SDK types and the internal settings types on each get and set.
 * The constructor captures both settings objects once. It also makes sure the instruction
 * replacement table has an entry under a fixed key, and that entry's Replacement text backs
 * TargetSite. Most properties pass straight through. A few translate: the edit-incident enum
 * becomes a bool, mandatory flags are spread across the incident data list, and the default device
 * is paired with a skip flag. The mandatory-field setter and both DefaultDevice accessors take the
 * SyncRoot lock inherited from SettingsStorageManager.
 */
using System;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;
using ObroRo.SDK.Types;
using ObroRo.SDK.Types.Extensions;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class DownloadWizardConfiguration : SettingsStorageManager, IDownloadWizardConfiguration
    {
        /// <summary>
        /// Key of the table entry that holds the target site text.
        /// </summary>
        private const string ReplacementKey = "LP12_AParticularSite";

        private readonly IDownloadWizardSettings _downloadWizardSettings;
        private readonly IDevCommSettings _devCommSettings;

        /// <summary>
        /// Fetched once in the constructor; TargetSite reads and writes this entry's Replacement
        /// directly.
        /// </summary>
        private readonly IDownloadInstructionReplacement _instructionReplacement;

        public DownloadWizardConfiguration(IProductConfiguration productConfiguration) : base(productConfiguration)
        {
            _downloadWizardSettings = productConfiguration.FeatureSpecificSettings.DownloadWizardSettings;
            _devCommSettings = productConfiguration.FeatureSpecificSettings.DeviceCommunicationSettings;
            // A replacement table without the ReplacementKey entry gets it so the lookup below can
            // find it.
            if (_downloadWizardSettings.InstructionReplacements[ReplacementKey] == null)
            {
                _downloadWizardSettings.InstructionReplacements.Add(ReplacementKey, string.Empty);
            }
            // Looked up after the possible Add, so in both cases the field holds the entry stored
            // in the table.
            _instructionReplacement = _downloadWizardSettings.InstructionReplacements[ReplacementKey];
            // Format is overwritten on every construction, even when the entry already existed. If
            // string.Format is applied with a Replacement of "North", the result is " (North) ".
            _instructionReplacement.Format = " ({0}) ";
        }

        public string TargetSite 
        { 
            get
            {
                return _instructionReplacement.Replacement;
            }
            set
            {
                _instructionReplacement.Replacement = value;
            }
        }

        public string DevCommRcvFolderLocation
        {
            get
            {
                return _devCommSettings.DevCommRcvPath;
            }
            set
            {
                _devCommSettings.DevCommRcvPath = value;
            }
        }

        public SdkLifepakDefaultPatient LifepakDefaultPatient
        {
            get
            {
                return _downloadWizardSettings.DefaultLpPatient.ToImportedLifepakDefaultPateint();
            }
            set
            {
                _downloadWizardSettings.DefaultLpPatient = value.ToInternalType();
            }
        }

        public SdkTrueCPRDefaultPatient TrueCPRDefaultPatient
        {
            get
            {
                return _downloadWizardSettings.DefaultTrueCPRPatient.ToImportedType();
            }
            set
            {
                _downloadWizardSettings.DefaultTrueCPRPatient = value.ToOriginalType();
            }
        }

        public bool SkipLifepakPatientSelection
        {
            get
            {
                return _downloadWizardSettings.SkipLpPatientSelection;
            }
            set
            {
                _downloadWizardSettings.SkipLpPatientSelection = value;
            }
        }

        public bool SkipTrueCPRPatientSelection
        {
            get
            {
                return _downloadWizardSettings.SkipTrueCPRPatientSelection;
            }
            set
            {
                _downloadWizardSettings.SkipTrueCPRPatientSelection = value;
            }
        }

        /// <summary>
        /// Any stored value other than Never reads as true. Setting true always writes Optional, so
        /// a stored value other than Optional and Never does not survive a write of true.
        /// </summary>
        public bool EditDeviceData
        {
            get
            {
                return _downloadWizardSettings.EditIncidentData != LNEditIncidentData.LNEditIncidentDataNever;
            }
            set
            {
                _downloadWizardSettings.EditIncidentData = value ? LNEditIncidentData.LNEditIncidentDataOptional : LNEditIncidentData.LNEditIncidentDataNever;
            }
        }

        public SdkDeviceDataFields MandatoryDeviceDataToEdit
        {
            get
            {
                return GetMandatoryDeviceDataFields();
            }
            set
            {
                SetMandatoryDevicetDataFields(value);
            }
        }

        /// <summary>
        /// Walks every SdkDeviceDataFields value except None and sets the matching entry's
        /// Mandatory to whether values contains that flag. Fields missing from values are cleared,
        /// so the setter replaces the whole mandatory set. For example, passing A|B leaves A and B
        /// mandatory and every other found entry not mandatory. Fields with no entry in the list
        /// are skipped.
        /// </summary>
        private void SetMandatoryDevicetDataFields(SdkDeviceDataFields values)
        {
            var items = Enum.GetValues(typeof (SdkDeviceDataFields)).Cast<SdkDeviceDataFields>();
            lock (SyncRoot)
            {
                foreach (var item in items)
                {
                    if (item == SdkDeviceDataFields.None)
                    {
                        continue;
                    }

                    // Entries are found by the name of the mapped internal enum value, so an SDK
                    // field has an effect only when that name matches an entry.
                    var incidentData = _downloadWizardSettings.IncidentDataList.Find(item.ToInternalType().ToString());
                    if (incidentData != null)
                    {
                        incidentData.Mandatory = values.HasFlag(item);
                    }
                }
            }
        }

        /// <summary>
        /// Iterates the internal IncidentDataEnum values rather than the SDK ones and ORs in the
        /// SDK flag of each entry that exists and is Mandatory. Starting from None means a list
        /// with no mandatory entries yields None. Unlike the setter, this runs without the lock.
        /// </summary>
        private SdkDeviceDataFields GetMandatoryDeviceDataFields()
        {
            var dataList = _downloadWizardSettings.IncidentDataList;
            var incidentDataEnumValues = Enum.GetValues(typeof (IncidentDataEnum));
            var retVal = SdkDeviceDataFields.None;
            foreach (var enumValue in incidentDataEnumValues)
            {
                var incidentData = dataList.Find(enumValue.ToString());
                if (incidentData != null && incidentData.Mandatory)
                {
                    retVal |= ((IncidentDataEnum) enumValue).ToImportedType();
                }
            }
            return retVal;
        }

        public bool SaveCopiesOfDownloadedData
        {
            get
            {
                // Only a stored 1 counts as on; 0 and any other number read as false.
                if (_devCommSettings.MigrationDataOn != 1)
                {
                    return false;
                }
                return true;
            }
            set
            {
                _devCommSettings.MigrationDataOn = value ? 1 : 0;
            }
        }

        public string SavedCopiesOfDownloadedDataPath
        {
            get
            {
                return _devCommSettings.MigrationDataPath;
            }
        }

        public SdkDefaultDevice DefaultDevice
        {
            get
            {
                // Returns None whenever SkipDeviceSelection is false, whatever DefaultDevice
                // holds, so the stored device is reported only while device selection is skipped.
                SdkDefaultDevice rt;
                lock (SyncRoot)
                {
                    rt = _downloadWizardSettings.SkipDeviceSelection ? _downloadWizardSettings.DefaultDevice.ToImportedType() : SdkDefaultDevice.None;
                }
                return rt;
            }
            set
            {
                lock (SyncRoot)
                {
                    _downloadWizardSettings.DefaultDevice = value.ToOriginalType();
                    // None clears the skip flag and any other device sets it, keeping the pair
                    // consistent. The lock keeps both writes together with respect to other
                    // SyncRoot users.
                    _downloadWizardSettings.SkipDeviceSelection = value != SdkDefaultDevice.None;
                }
            }
        }

        public bool EnableAudioDownload
        {
            get
            {
                return _downloadWizardSettings.EnableAudioDownload;
            }
            set
            {
                _downloadWizardSettings.EnableAudioDownload = value;
            }
        }
    }
}
