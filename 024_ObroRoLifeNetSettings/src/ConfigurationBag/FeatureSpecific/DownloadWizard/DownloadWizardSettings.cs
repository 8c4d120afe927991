/*
 * Holds the download wizard's options as registry-backed settings plus two collections created on
 * demand. Scalar options are DWordSetting or BooleanSetting objects, built and registered in the
 * constructor with defaults from a private constants class. Enum-typed properties convert between
 * the enum and the stored integer on every get and set. IncidentDataList builds a fixed set of
 * per-field child bags from a static table, and DownloadInstructionReplacements keeps a growable
 * set of pattern/replacement pairs, each under a subkey named after its key. Reload and Save on
 * both collections forward to their child items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObroRo.LifeNetSettings.ConfigurationBag.Common;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Resources;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard
{
    internal class DownloadWizardSettings : SettingsBag, IDownloadWizardSettings
    {
        /// <summary>
        /// Fallback values handed to each setting's constructor; the enum constants are converted
        /// to int there because DWordSetting takes an integer default.
        /// </summary>
        private static class DownloadWizardSettingsDefaults
        {
            public const LNDefaultDevice DefaultDevice = LNDefaultDevice.LNDefaultDeviceNone;
            public const bool SkipDeviceSelection = false;

            public const LNDefaultPatient DefaultLpPatient = LNDefaultPatient.LNDefaultPatientNone;
            /// <summary>
            /// TrueCPR downloads default to all-new patients while Lp downloads default to none, so
            /// the two patient settings start out differently.
            /// </summary>
            public const LNDefaultPatient DefaultTrueCPRPatient = LNDefaultPatient.LNDefaultPatientAllNew;

            public const LNTransmitPatientData DefaultLpCr2TransmitPatientDataMode = LNTransmitPatientData.Unsent;
            public const bool DefaultIsUIEnabledLpCr2TransmitPatientDataMode = false;
            public const bool DefaultLpCr2DisplayPadsOnEventOnly = true;
            public const bool DefaultIsUIEnabledLpCr2DisplayPadsOnEventOnly = false;

            public const bool SkipLpPatientSelection = false;
            public const bool SkipTrueCPRPatientSelection = false;
            public const bool DeleteTrueCPRLogsAfterDownload = false;
            public const LNEditIncidentData EditIncidentData = LNEditIncidentData.LNEditIncidentDataOptional;
            public const LNCaseListRefresh RefreshCaseList = LNCaseListRefresh.LNCaseListRefreshMostRecentCase;
        }

        internal DownloadWizardSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // All scalar settings are created here rather than lazily, so their readonly fields
            // are never null once construction finishes.
            AddSettingToBag(_defaultDevice = new DWordSetting(this, RegKeyValueNames.DefaultDevice, (int)DownloadWizardSettingsDefaults.DefaultDevice));
            AddSettingToBag(_skipDeviceSelection = new BooleanSetting(this, RegKeyValueNames.SkipDeviceSelection, DownloadWizardSettingsDefaults.SkipDeviceSelection));

            AddSettingToBag(_defaultLpPatient = new DWordSetting(this, RegKeyValueNames.DefaultLpPatient, (int)DownloadWizardSettingsDefaults.DefaultLpPatient));
            AddSettingToBag(_skipLpPatientSelection = new BooleanSetting(this, RegKeyValueNames.SkipLpPatientSelection, DownloadWizardSettingsDefaults.SkipLpPatientSelection));

            AddSettingToBag(_defaultTrueCPRPatient = new DWordSetting(this, RegKeyValueNames.DefaultTrueCPRPatient, (int)DownloadWizardSettingsDefaults.DefaultTrueCPRPatient));

            AddSettingToBag(_skipTrueCPRPatientSelection = new BooleanSetting(this, RegKeyValueNames.SkipTrueCPRPatientSelection, DownloadWizardSettingsDefaults.SkipTrueCPRPatientSelection));
            AddSettingToBag(_deleteTrueCPRLogsAfterDownload = new BooleanSetting(this, RegKeyValueNames.DeleteTrueCPRLogsAfterDownload, DownloadWizardSettingsDefaults.DeleteTrueCPRLogsAfterDownload));

            AddSettingToBag(_editIncidentData = new DWordSetting(this, RegKeyValueNames.EditIncidentData, (int)DownloadWizardSettingsDefaults.EditIncidentData));
            AddSettingToBag(_refreshCaseList = new DWordSetting(this, RegKeyValueNames.RefreshCaseList, (int)DownloadWizardSettingsDefaults.RefreshCaseList));
            // The only default chosen at run time: audio download starts disabled when this bag is
            // in the well-known Sdk branch and enabled in any other branch.
            AddSettingToBag(_enableAudioDownload = new BooleanSetting(this, RegKeyValueNames.EnableAudioDownload, IsWellKnownBranch(SettingLocation.Sdk) ? false : true));

            AddSettingToBag(_lpCr2TransmitPatientDataMode = new DWordSetting(this, RegKeyValueNames.LpCr2TransmitPatientDataMode, (int)DownloadWizardSettingsDefaults.DefaultLpCr2TransmitPatientDataMode));
            AddSettingToBag(_isUIEnabledLpCr2TransmitPatientDataMode = new BooleanSetting(this, RegKeyValueNames.IsUIEnabledLpCr2TransmitPatientDataMode, DownloadWizardSettingsDefaults.DefaultIsUIEnabledLpCr2TransmitPatientDataMode));
            AddSettingToBag(_lpCr2DisplayPadsOnEventOnly = new BooleanSetting(this, RegKeyValueNames.LpCr2DisplayPadsOnEventOnly, DownloadWizardSettingsDefaults.DefaultLpCr2DisplayPadsOnEventOnly));
            AddSettingToBag(_isUIEnabledLpCr2DisplayPadsOnEventOnly = new BooleanSetting(this, RegKeyValueNames.IsUIEnabledLpCr2DisplayPadsOnEventOnly, DownloadWizardSettingsDefaults.DefaultIsUIEnabledLpCr2DisplayPadsOnEventOnly));
        }

        // What device to connect to
        public LNDefaultDevice DefaultDevice
        {
            // The stored integer is cast straight back to the enum; C# allows values with no named
            // member, so an out-of-range stored value comes back as an unnamed enum value instead
            // of failing.
            get { return (LNDefaultDevice)_defaultDevice.DWordValue; }
            set { _defaultDevice.Value = (int)value; }
        }
        public bool SkipDeviceSelection
        {
            get { return _skipDeviceSelection.BooleanValue; }
            set { _skipDeviceSelection.Value = value; }
        }

        // What Lp patient selection mode to use 
        public LNDefaultPatient DefaultLpPatient
        {
            get { return (LNDefaultPatient)_defaultLpPatient.DWordValue; }
            set { _defaultLpPatient.Value = (int)value; }
        }
        public bool SkipLpPatientSelection
        {
            get { return _skipLpPatientSelection.BooleanValue; }
            set { _skipLpPatientSelection.Value = value; }
        }

        public LNDefaultPatient DefaultTrueCPRPatient
        {
            get { return (LNDefaultPatient)_defaultTrueCPRPatient.DWordValue; }
            set { _defaultTrueCPRPatient.Value = (int)value; }
        }
        public bool SkipTrueCPRPatientSelection
        {
            get { return _skipTrueCPRPatientSelection.BooleanValue; }
            set { _skipTrueCPRPatientSelection.Value = value; }
        }

        // edit incident data page behavior
        public LNEditIncidentData EditIncidentData
        {
            get { return (LNEditIncidentData)_editIncidentData.DWordValue; }
            set { _editIncidentData.Value = (int)value; }
        }

        public LNCaseListRefresh RefreshCaseList
        {
            get { return (LNCaseListRefresh)_refreshCaseList.DWordValue; }
            set { _refreshCaseList.Value = (int)value; }
        }



        /// <summary>
        /// Built on first read with the same locked double check used for the replacement list
        /// below, under the IncidentData subkey of this branch.
        /// </summary>
        public IIncidentDataList IncidentDataList
        {
            get
            {
                if (_incidentDataList == null)
                {
                    lock (_incidentDataListLocker)
                    {
                        if (_incidentDataList == null)
                            AddSettingToBag(_incidentDataList = new IncidentDataList(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.IncidentData)));
                    }
                }

                return _incidentDataList;
            }
        }
        private IncidentDataList _incidentDataList;
        private readonly object _incidentDataListLocker = new object();

        public IDownloadInstructionReplacements InstructionReplacements
        {
            get
            {
                if (_instructionReplacement == null)
                {
                    lock (_instructionReplacementsLocker)
                    {
                        if (_instructionReplacement == null)
                            AddSettingToBag(_instructionReplacement = new DownloadInstructionReplacements(this, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.InstructionsReplacement)));
                    }
                }

                return _instructionReplacement;
            }
        }
        private DownloadInstructionReplacements _instructionReplacement;
        private readonly object _instructionReplacementsLocker = new object();


        public bool DeleteTrueCPRLogsAfterDownload
        {
            get { return _deleteTrueCPRLogsAfterDownload.BooleanValue; }
            set { _deleteTrueCPRLogsAfterDownload.Value = value; }
        }
        /// <summary>
        /// Unlike its neighbours this is a plain auto-property with no setting object behind it, so
        /// it is not registered with the bag and starts false for each new instance.
        /// </summary>
        public bool DisplayTrueCPRDiagnosticLogs
        {
            get;
            set;
        }

        public bool EnableAudioDownload
        {
            get { return _enableAudioDownload.BooleanValue; }
            set { _enableAudioDownload.Value = value; }
        }

        public LNTransmitPatientData LpCr2TransmitPatientDataMode
        {
            get { return (LNTransmitPatientData)_lpCr2TransmitPatientDataMode.DWordValue; }
            set { _lpCr2TransmitPatientDataMode.Value = (int)value; }
        }

        public bool IsUIEnabledLpCr2TransmitPatientDataMode
        {
            get { return _isUIEnabledLpCr2TransmitPatientDataMode.BooleanValue; }
            set { _isUIEnabledLpCr2TransmitPatientDataMode.Value = value; }
        }

        public bool LpCr2DisplayPadsOnEventOnly
        {
            get { return _lpCr2DisplayPadsOnEventOnly.BooleanValue; }
            set { _lpCr2DisplayPadsOnEventOnly.Value = value; }
        }

        public bool IsUIEnabledLpCr2DisplayPadsOnEventOnly
        {
            get { return _isUIEnabledLpCr2DisplayPadsOnEventOnly.BooleanValue; }
            set { _isUIEnabledLpCr2DisplayPadsOnEventOnly.Value = value; }
        }

        /// <summary>
        /// Assigned only in the constructor; each getter and setter above reads or writes the value
        /// of one of these objects.
        /// </summary>
        private readonly DWordSetting _defaultDevice;
        private readonly BooleanSetting _skipDeviceSelection;

        private readonly DWordSetting _defaultLpPatient;
        private readonly BooleanSetting _skipLpPatientSelection;

        private readonly DWordSetting _defaultTrueCPRPatient;
        private readonly BooleanSetting _skipTrueCPRPatientSelection;

        private readonly BooleanSetting _deleteTrueCPRLogsAfterDownload;
        private readonly DWordSetting _editIncidentData;
        private readonly DWordSetting _refreshCaseList;
        private readonly BooleanSetting _enableAudioDownload;
        private readonly DWordSetting _lpCr2TransmitPatientDataMode;
        private readonly BooleanSetting _isUIEnabledLpCr2TransmitPatientDataMode;
        private readonly BooleanSetting _lpCr2DisplayPadsOnEventOnly;
        private readonly BooleanSetting _isUIEnabledLpCr2DisplayPadsOnEventOnly;
    }

    /// <summary>
    /// Fixed list of incident-data fields: one IncidentData child per entry of
    /// IncidentDataLocationMap, in table order, so the count and index positions do not change
    /// after construction.
    /// </summary>
    internal class IncidentDataList : SettingsBag, IIncidentDataList
    {
        struct IncidentDataDef
        {
            public IncidentDataEnum Enumeration;
            public string Label;
        }

        /// <summary>
        /// Sized to the table length, seven entries, since exactly one item is added per table row.
        /// </summary>
        readonly List<IncidentData> _incidentDataList = new List<IncidentData>(IncidentDataLocationMap.Length);

        internal IncidentDataList(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            foreach (IncidentDataDef s in IncidentDataLocationMap)
            {
                // Each field's subkey is the enum member's name, so for example PatSex sits under
                // RegistryBranch composed with "PatSex".
                _incidentDataList.Add(new IncidentData(this, s.Enumeration, s.Label, rootKey, RegistryBranchProvider.ComposePath(RegistryBranch, s.Enumeration.ToString())));
            }
        }

        public IIncidentData Find(string strIncidentDataEnum)
        {
            // Enum.Parse matches member names case-sensitively and throws for a name that is not
            // defined; a defined member absent from the table yields null from FirstOrDefault. For
            // example "PatSex" parses to IncidentDataEnum.PatSex and returns the fourth item.
            IncidentDataEnum incidentDataEnum = (IncidentDataEnum)Enum.Parse(typeof(IncidentDataEnum), strIncidentDataEnum);
            return _incidentDataList.FirstOrDefault(item => item.Enumeration == incidentDataEnum);
        }

        /// <summary>
        /// Index is the table position: 0 is PatAge, 6 is PatID; anything outside 0 to 6 makes the
        /// list throw ArgumentOutOfRangeException.
        /// </summary>
        public IIncidentData this[int id]
        {
            get { return _incidentDataList[id]; }
        }

        public System.Collections.IEnumerator GetEnumerator
        {
            get { return _incidentDataList.GetEnumerator(); }
        }

        public int Count
        {
            get { return _incidentDataList.Count; }
        }

        public override void Reload()
        {
            // Reload and Save just forward to each item in table order, so each field handles its
            // own subkey.
            _incidentDataList.ForEach(item => item.Reload());
        }

        public override void Save()
        {
            _incidentDataList.ForEach(item => item.Save());
        }

        /// <summary>
        /// Pairs each enum member with its display label from LocalizableStrings; row order here
        /// decides indexer positions and enumeration order.
        /// </summary>
        private static readonly IncidentDataDef[] IncidentDataLocationMap = new IncidentDataDef[]{
            new IncidentDataDef(){ Label = LocalizableStrings.Age, Enumeration = IncidentDataEnum.PatAge},
            new IncidentDataDef(){ Label = LocalizableStrings.FirstName, Enumeration = IncidentDataEnum.Pat1stName},
            new IncidentDataDef(){ Label = LocalizableStrings.LastName, Enumeration = IncidentDataEnum.PatLastName},
            new IncidentDataDef(){ Label = LocalizableStrings.Sex, Enumeration = IncidentDataEnum.PatSex},
            new IncidentDataDef(){ Label = LocalizableStrings.Location, Enumeration = IncidentDataEnum.PatLoc},
            new IncidentDataDef(){ Label = LocalizableStrings.IncidentId, Enumeration = IncidentDataEnum.IncID},
            new IncidentDataDef(){ Label = LocalizableStrings.PatientRecordId, Enumeration = IncidentDataEnum.PatID}};
    }

    /// <summary>
    /// Growable set of instruction replacements keyed by pattern text, with one child bag per
    /// pattern under a subkey named after it.
    /// </summary>
    internal class DownloadInstructionReplacements : DynamicSettingsBagCollection<IDownloadInstructionReplacement>, IDownloadInstructionReplacements
    {
        internal DownloadInstructionReplacements(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            // Fills the collection at construction, passing CreateReplacement as the factory;
            // Reload passes the same one.
            ReloadNonDirtyData( new Func<string, RootKeys, string, IDownloadInstructionReplacement>(CreateReplacement) );
        }

        public IDownloadInstructionReplacement this[ object objKey ]
        {
            get
            {
                // A string key looks up by exact pattern and returns null if none matches; any
                // other key is unboxed as an int position, so a key of another type throws
                // InvalidCastException and a null key throws NullReferenceException.
                string key = objKey as string;
                if ( key != null )
                    return FindReplacement(key);
                return SettingsBagCollection[(int)objKey];
            }
        }
        public int Count
        {
            get { return SettingsBagCollection.Count; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return SettingsBagCollection.GetEnumerator();
        }

        private IDownloadInstructionReplacement FindReplacement(string pattern)
        {
            // Matching is exact, case-sensitive string equality on Pattern.
            return SettingsBagCollection.Find(item => item.Pattern == pattern);
        }

        public void Add(string newPattern, string newReplacement)
        {
            IDownloadInstructionReplacement existing = FindReplacement(newPattern);
            // An existing pattern makes Add do nothing, so its stored replacement text is not
            // overwritten; to change it, use the item returned by the indexer.
            if ( existing == null )
            {
                // The new item's subkey is the pattern itself composed onto this branch, e.g.
                // pattern "abc" goes under RegistryBranch plus "abc".
                IDownloadInstructionReplacement newSetting = CreateReplacement(newPattern, RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, newPattern));
                newSetting.Replacement = newReplacement;
                SettingsBagCollection.Add(newSetting);
            }
        }

        /// <summary>
        /// Builds the concrete replacement objects for both Add and the reload factory.
        /// </summary>
        private IDownloadInstructionReplacement CreateReplacement(string pattern, RootKeys rootKey, string branch)
        {
            return new DownloadInstructionReplacement(pattern, this, rootKey, branch);
        }

        public override void Reload()
        {
            ReloadNonDirtyData( new Func<string, RootKeys, string, IDownloadInstructionReplacement>(CreateReplacement) );
        }

        public override void Save()
        {
            // The cast expects each item to be a DownloadInstructionReplacement, which holds for
            // items made by CreateReplacement; ToList copies them before each is saved.
            SettingsBagCollection.Cast<DownloadInstructionReplacement>().ToList().ForEach(item => item.Save());
        }
    }





}
