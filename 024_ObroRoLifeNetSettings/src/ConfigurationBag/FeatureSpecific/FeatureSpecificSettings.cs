/*
 * Exposes one settings object per product feature, each built lazily on first property read
 * through double-checked locking: an unlocked null test on a volatile field, a lock on that
 * property's own locker, then a second test before construction. A new object gets this bag, a
 * registry root and a path from RegistryBranchProvider.ComposePath of a base branch and a feature
 * key, and most are passed to AddSettingToBag. The base branch is RegistryBranch or, at the Sdk
 * location, the CodeStatReviewer branch via GetCaseViewOrDefaultRegistryBranch. Some getters read
 * other lazy properties while holding their own lock.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DataEntry.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseReports.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.SessionSecurity.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAutoProcess;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAutoProcess.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DTClient.Abstract;
using IDevCommSettings = ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract.IDevCommSettings;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download;
using IDDownloadSettings = ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download.Abstract.IDownloadSettings;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAndDeviceFile;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseAndDeviceFile.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemasConfig.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Buckle;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Buckle.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ExporterPresets.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.GeneralSettings.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;
using Abstract = ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific
{
    /// <summary>
    /// Derives from SettingsBag, whose RegistryBranch, RootKey, IsWellKnownBranch and
    /// AddSettingToBag members feed the getters below; each getter keeps one cached instance for
    /// the life of this bag, except ExporterPresetsSettings, which caches nothing.
    /// </summary>
    internal class FeatureSpecificSettings: SettingsBag, Abstract.IFeatureSpecificSettings
    {
        // Think twice before putting volatile modifier on field declaration.
        // Even despite passed tests in our case, it may put a lot of risks on test performance
        // especially on machines with multi microprocessors.

        // Feature settings
        #region Properties

        public IDatabaseSettings MasterDatabase
        {
            // Fast path: once the field is set, readers return it without taking any lock; the
            // field is volatile so this unlocked read sees the reference written inside the lock
            // by another thread.
            get
            {
                if (_masterDatabaseSettings == null)
                {
                    // Only the first thread to get here builds the object; others wait on this
                    // property's own locker, so creating another feature's settings is not held up
                    // by this one.
                    lock (_masterDatabaseSettingsLocker)
                    {
                        // The second test is required: a thread that waited on the lock would
                        // otherwise build and register a second DatabaseSettings right after the
                        // first thread released it.
                        if (_masterDatabaseSettings == null)
                        {
                            // Rooted at LocalMachine whatever RootKey this bag was created with,
                            // under RegistryBranch plus the MasterDatabase key.
                            _masterDatabaseSettings = new DatabaseSettings(this,
                                RootKeys.LocalMachine, RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.MasterDatabase));
                            // Registers the instance with the base bag; this runs once per bag
                            // because it sits inside the second null test.
                            AddSettingToBag(_masterDatabaseSettings);
                        }
                    }
                }
                // Every later call returns this same instance.
                return _masterDatabaseSettings;
            }
        }

        public IImportingSettings ImportingSettings
        {
            get
            {
                if (_importingServiceSettings == null)
                {
                    lock (_importingServiceSettingsLocker)
                    {
                        if (_importingServiceSettings == null)
                        {
                            // Only when this bag is at the Sdk location, a separate configuration
                            // for the CodeStat application context is obtained from a new
                            // ConfigurationManager and its ImportingSettings are handed over; at
                            // any other location the argument is null. This lookup runs once,
                            // under the lock, on first read.
                            var sdkConfiguration = IsWellKnownBranch(SettingLocation.Sdk)
                                ? new ConfigurationManager().GetConfiguration(ObroRo.LifeNetSettings.Abstract.ApplicationContext.CodeStat).FeatureSpecificSettings.ImportingSettings
                                : null;
                            // The registry side is the same in both cases, LocalMachine under
                            // RegistryBranch plus the ImportingSettings key; only the fourth
                            // argument differs.
                            _importingServiceSettings = new ImportingSettings.ImportingSettings(this,
                                RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.ImportingSettings),
                                sdkConfiguration);
                            AddSettingToBag(_importingServiceSettings);
                        }
                    }
                }
                return _importingServiceSettings;
            }
        }

        public IDownloadWizardSettings DownloadWizardSettings
        {
            get
            {
                if (_downloadWizardSettings == null)
                {
                    lock (_downloadWizardSettingsLocker)
                    {
                        if (_downloadWizardSettings == null)
                        {
                            // Same pattern as MasterDatabase: LocalMachine, RegistryBranch plus
                            // the DownloadWizard key, and no read of any other lazy property while
                            // the lock is held.
                            _downloadWizardSettings =
                                new DownloadWizardSettings(this, RootKeys.LocalMachine,
                                    RegistryBranchProvider.ComposePath(RegistryBranch,
                                        RegKeys.DownloadWizard));
                            AddSettingToBag(_downloadWizardSettings);
                        }
                    }
                }
                return _downloadWizardSettings;
            }
        }

        public IDDownloadSettings DownloadSettings
        {
            get
            {
                if (_downloadSettings == null)
                {
                    lock (_downloadSettingsLocker)
                    {
                        if (_downloadSettings == null)
                        {
                            // Download is a separate key from DownloadWizard, so the two objects
                            // read separate registry paths although both sit under RegistryBranch.
                            _downloadSettings =
                                new DownloadSettings(this, RootKeys.LocalMachine,
                                    RegistryBranchProvider.ComposePath(RegistryBranch,
                                        RegKeys.Download));
                            AddSettingToBag(_downloadSettings);
                        }
                    }
                }
                return _downloadSettings;
            }
        }

        public IDevCommSettings DeviceCommunicationSettings
        {
            get
            {
                if (_devCommSettings == null)
                {
                    lock (_devCommSettingsLocker)
                    {
                        if (_devCommSettings == null)
                        {
                            // Built under LocalMachine at RegistryBranch plus the DevComm key,
                            // stored in a field typed as the concrete DevCommSettings and returned
                            // through the IDevCommSettings interface.
                            _devCommSettings =
                                new DevCommSettings(this, RootKeys.LocalMachine,
                                    RegistryBranchProvider.ComposePath(RegistryBranch,
                                        RegKeys.DevComm));
                            AddSettingToBag(_devCommSettings);
                        }
                    }
                }
                return _devCommSettings;
            }
        }

        public IDTClientSettings DTClientSettings
        {
            get
            {
                if (_dtClientSettings == null)
                {
                    lock (_dtClientSettingsLocker)
                    {
                        if (_dtClientSettings == null)
                        {
                            // The DTClient key is served by a DTxSettings instance, kept in the
                            // field as that concrete type and returned as IDTClientSettings.
                            _dtClientSettings =
                                new DTxSettings(this, RootKeys.LocalMachine,
                                    RegistryBranchProvider.ComposePath(RegistryBranch,
                                        RegKeys.DTClient));
                            AddSettingToBag(_dtClientSettings);
                        }
                    }
                }
                return _dtClientSettings;
            }
        }

        public IDataEntrySettings DataEntrySettings
        {
            get
            {
                if (_dataEntrySettings == null)
                {
                    lock (_dataEntrySettingsLocker)
                    {
                        if (_dataEntrySettings == null)
                        {
                            // DataEntry uses LocalMachine and RegistryBranch directly, so unlike
                            // the report settings below it does not move to the CodeStatReviewer
                            // branch at the Sdk location.
                            _dataEntrySettings =
                                new DataEntrySettings(this, RootKeys.LocalMachine,
                                    RegistryBranchProvider.ComposePath(RegistryBranch,
                                        RegKeys.DataEntry));
                            AddSettingToBag(_dataEntrySettings);
                        }
                    }
                }
                return _dataEntrySettings;
            }
        }

        public IDeviceReportSettings DeviceReportSettings
        {
            get
            {
                if (_deviceReportSettings == null)
                {
                    lock (_deviceReportSettingsLocker)
                    {
                        if (_deviceReportSettings == null)
                        {
                            // The root comes from the bag while the path comes from
                            // GetCaseViewOrDefaultRegistryBranch: a bag at the Sdk location keeps
                            // device report settings under the CodeStatReviewer branch plus the
                            // Viewers key, and any other bag under its own RegistryBranch plus
                            // Viewers.
                            _deviceReportSettings =
                                new DeviceReports.DeviceReportSettings(this, RootKey, // It may be LocalMachine root, depending on the context.
                                    RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(),
                                        RegKeys.Viewers));

                            AddSettingToBag(_deviceReportSettings);
                        }
                    }
                }
                return _deviceReportSettings;
            }
        }

        public IReportSettings CaseReportSettings
        {
            get
            {
                if (_caseReportSettings == null)
                {
                    // The locker is named _caseReportsSettingsLocker while the field is
                    // _caseReportSettings; keep the two paired if either is renamed.
                    lock (_caseReportsSettingsLocker)
                    {
                        if (_caseReportSettings == null)
                        {
                            // Same root and branch choice as DeviceReportSettings but under the
                            // CaseReports key, so both report kinds move together between the bag
                            // branch and the CodeStatReviewer branch.
                            _caseReportSettings =
                                new CaseReports.ReportSettings(this, RootKey, // It may be LocalMachine root, depending on the context.
                                    RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(),
                                        RegKeys.CaseReports));

                            AddSettingToBag(_caseReportSettings);
                        }
                    }
                }
                return _caseReportSettings;
            }
        }

        public ISessionSecuritySettings SessionSecuritySettings
        {
            get
            {
                if (_securitySettings == null)
                {
                    lock (_securitySettingsLocker)
                    {
                        // Unlike the other getters, the object is built with no bag, root or path
                        // and is not passed to AddSettingToBag, so nothing about it is tied to
                        // this bag's registry location.
                        if (_securitySettings == null)
                            _securitySettings = new SessionSecuritySettings();
                    }
                }
                return _securitySettings;
            }
        }

        public ICaseAutoProcessSettings CaseAutoProcessSettings
        {
            get
            {
                if (_caseAutoProcessSettings == null)
                {
                    lock (_caseAutoProcessSettingsLocker)
                    {
                        if (_caseAutoProcessSettings == null)
                        {
                            // Uses the bag's RootKey with the bag's own RegistryBranch, so at the
                            // Sdk location it stays under the Sdk branch rather than the
                            // CodeStatReviewer branch.
                            _caseAutoProcessSettings = new CaseAutoProcess.CaseAutoProcessSettings(
                                this,
                                RootKey,
                                RegistryBranchProvider.ComposePath(RegistryBranch,
                                                                   RegKeys.CaseAutoProcess));
                            AddSettingToBag(_caseAutoProcessSettings);
                        }
                    }
                }
                return _caseAutoProcessSettings;
            }
        }

        public IColorSchemasConfig DisplayColorSchemasConfig
        {
            get
            {
                // Display and print configs are two separate instances of the same type, with
                // separate lockers, distinct registry keys and distinct default scheme names.
                if (_displayColorSchemasConfig == null)
                {
                    lock (_displayColorSchemasConfigLocker)
                    {
                        if (_displayColorSchemasConfig == null)
                        {
                            // ColorSchemas is read while _displayColorSchemasConfigLocker is
                            // held, so _colorSchemasLocker is taken inside it. The ColorSchemas
                            // getter must never touch the display or print config properties, or
                            // the nested locks could deadlock.
                            _displayColorSchemasConfig = new ColorSchemasConfig.ColorSchemasConfig(this,
                                RootKeys.CurrentUser,
                                RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(), RegKeys.DisplayColorSchemas),
                                ColorSchemas, ColorSchemas.DefaultLp15Scheme.Name);
                            // By now the ColorSchemas getter has already registered the shared
                            // schema collection, so it is in the bag before this config that
                            // refers to it.
                            AddSettingToBag(_displayColorSchemasConfig);
                        }
                    }
                }
                return _displayColorSchemasConfig;
            }
        }

        public IColorSchemasConfig PrintColorSchemasConfig
        {
            get
            {
                if (_printColorSchemasConfig == null)
                {
                    lock (_printColorSchemasConfigLocker)
                    {
                        if (_printColorSchemasConfig == null)
                        {
                            // Same nesting as the display config: _colorSchemasLocker is taken
                            // inside _printColorSchemasConfigLocker, and ColorSchemas is read
                            // twice, the second read hitting the fast path. The default name comes
                            // from DefaultPrintScheme instead of DefaultLp15Scheme, and the key is
                            // PrintColorSchemas, both under CurrentUser.
                            _printColorSchemasConfig = new ColorSchemasConfig.ColorSchemasConfig(this,
                                RootKeys.CurrentUser,
                                RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(), RegKeys.PrintColorSchemas),
                                ColorSchemas, ColorSchemas.DefaultPrintScheme.Name);
                            AddSettingToBag(_printColorSchemasConfig);
                        }
                    }
                }
                return _printColorSchemasConfig;
            }
        }

        public IFeature FeatureInfo
        {
            get
            {
                if (_featureInfo == null)
                {
                    lock (_featureConfigLocker)
                    {
                        // The assignment sits inside the call, so the field is set before
                        // AddSettingToBag runs; FeatureConfig gets the bag's RegistryBranch
                        // itself, with no feature key appended.
                        if (_featureInfo == null)
                            AddSettingToBag(_featureInfo = new FeatureConfig(this, RootKeys.LocalMachine, RegistryBranch));
                    }
                }
                return _featureInfo;
            }
        }

        public ICprAnalysisSettings CPRAnalysisSettings
        {
            get
            {
                if (_cprAnalysisSettings == null)
                {
                    lock (_cprAnalysisSettingsLocker)
                    {
                        if (_cprAnalysisSettings == null)
                        {
                            // Reading FeatureInfo here takes _featureConfigLocker while
                            // _cprAnalysisSettingsLocker is held, fixing the order CPR lock then
                            // feature lock; code that took them the other way round on another
                            // thread could deadlock. Both feature flags are evaluated once, at
                            // creation, and passed in as constructor arguments.
                            _cprAnalysisSettings = new CprAnalysisSettings(
                                this,
                                RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(), RegKeys.CPRAnalysis),
                                FeatureInfo.TrueCPRPhysioOnlyViewEnabled,
                                FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.DisplayRecoilData));

                            AddSettingToBag(_cprAnalysisSettings);
                        }
                    }
                }
                return _cprAnalysisSettings;
            }
        }

        public ICalibrationSettings Calibration
        {
            get
            {
                if (_calibrationSettings == null)
                {
                    lock (_calibrationSettingsLocker)
                    {
                        if (_calibrationSettings == null)
                        {
                            // The branch follows GetCaseViewOrDefaultRegistryBranch with the
                            // Calibration key appended, so at the Sdk location calibration is kept
                            // under the CodeStatReviewer branch.
                            _calibrationSettings = new CalibrationSettings(
                                this,
                                RootKey, // It may be LocalMachine or CurrentUser root, depending on the Review or CPE context.
                                RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(), RegKeys.Calibration));

                            AddSettingToBag(_calibrationSettings);
                        }
                    }
                }
                return _calibrationSettings;
            }
        }

        public IBuckleSettings BuckleSettings
        {
            get
            {
                if (_buckleSettings == null)
                {
                    lock (_buckleSettingsLocker)
                    {
                        if (_buckleSettings == null)
                        {
                            // BuckleConfig uses LocalMachine under RegistryBranch plus the Buckle
                            // key and reads no other property, so its lock never nests.
                            _buckleSettings = new BuckleConfig(
                                this,
                                RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.Buckle)); 
                            AddSettingToBag(_buckleSettings);
                        }
                    }
                }
                return _buckleSettings;
            }
        }

        public ICaseAndDeviceFileSettings CaseAndDeviceFileSettings
        {
            get
            {
                if (_caseAndDeviceFileSettings == null)
                {
                    lock (_caseAndDeviceFileSettingsLocker)
                    {
                        if (_caseAndDeviceFileSettings == null)
                        {
                            // Same shape as BuckleSettings: LocalMachine, RegistryBranch plus the
                            // CaseAndDeviceFile key, and no nested lock.
                            _caseAndDeviceFileSettings = new CaseAndDeviceFileConfig(
                                this,
                                RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.CaseAndDeviceFile));
                            AddSettingToBag(_caseAndDeviceFileSettings);
                        }
                    }
                }
                return _caseAndDeviceFileSettings;
            }
        }

        public IMeasurementUnits MeasurementUnits
        {
            get
            {
                if (_measurementUnits == null)
                {
                    lock (_measurementSettingsLocker)
                    {
                        if (_measurementUnits == null)
                        {
                            // Units follow the bag's RootKey and the case-view branch choice, like
                            // the calibration settings, so at the Sdk location they are read from
                            // the CodeStatReviewer branch plus the Units key.
                            _measurementUnits = new MeasurementSettings(
                                this,
                                RootKey,
                                RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(), RegKeys.Units));
                            AddSettingToBag(_measurementUnits);
                        }
                    }
                }
                return _measurementUnits;
            }
        }

        public IDirCaseListSettings DirCaseListSettings
        {
            get
            {
                if (_dirCaseListSettings == null)
                {
                    lock (_dirCaseListSettingsLocker)
                    {
                        if (_dirCaseListSettings == null)
                        {
                            // LocalMachine and RegistryBranch plus the DirCaseList key; like the
                            // other RegistryBranch-based getters it ignores the Sdk case-view
                            // redirection.
                            _dirCaseListSettings = new DirCaseListSettings(
                                this, 
                                RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(RegistryBranch, RegKeys.DirCaseList));
                            AddSettingToBag(_dirCaseListSettings);
                        }
                    }
                }
                return _dirCaseListSettings;
            }
        }

        public IExporterPresetsSettingsBag ExporterPresetsSettings
        {
            get
            {
                // No caching, lock or AddSettingToBag here: every read builds a new
                // ExporterPresetsSettingsBagImpl, so two reads return different objects and a
                // caller that needs one instance must keep it. The key is the literal "Exporters"
                // rather than a RegKeys constant, combined with RegistryBranch and the bag's
                // RootKey.
                return new ExporterPresetsSettingsBagImpl(
                    this,
                    RootKey,
                    RegistryBranchProvider.ComposePath(RegistryBranch, "Exporters"));
            }
        }

        public IGeneralSettings GeneralSettings
        {
            get
            {
                if (_generalSettings == null)
                {
                    lock (_generalSettingsLocker)
                    {
                        if (_generalSettings == null)
                        {
                            // Stored in a field typed as IGeneralSettings rather than the concrete
                            // class; built under LocalMachine at RegistryBranch plus the
                            // GeneralSettings key.
                            _generalSettings = new GeneralSettings.GeneralSettings(
                                this,
                                RootKeys.LocalMachine,
                                RegistryBranchProvider.ComposePath(RegistryBranch,
                                                                   RegKeys.GeneralSettings));
                            AddSettingToBag(_generalSettings);
                        }
                    }
                }
                return _generalSettings;
            }
        }

        public IColorSchemas ColorSchemas
        {
            get
            {
                if (_colorSchemas == null)
                {
                    lock (_colorSchemasLocker)
                    {
                        if (_colorSchemas == null)
                        {
                            // Built through the static ColorSchemas.GetColorSchemas factory rather
                            // than a constructor, rooted at CurrentUser under the case-view branch
                            // plus the ColorSchemasConfig key. This getter takes only
                            // _colorSchemasLocker and reads no other lazy property, which lets the
                            // display and print config getters call it while holding their own
                            // locks.
                            AddSettingToBag(_colorSchemas = FeatureSpecific.ColorSchemas.ColorSchemas.GetColorSchemas(this,
                                                                                                           RootKeys.CurrentUser,
                                                                                                           RegistryBranchProvider.ComposePath(GetCaseViewOrDefaultRegistryBranch(),
                                                                                                                                              RegKeys.ColorSchemasConfig)));
                        }
                    }
                }
                return _colorSchemas;
            }
        }

        #endregion

        #region Fields

        // Feature specific settings
        private volatile ColorSchemas.ColorSchemas _colorSchemas;
        /// <summary>
        /// Every backing field is volatile because each getter reads it outside the lock; a
        /// reference written inside the lock then becomes visible to those unlocked reads on other
        /// threads.
        /// </summary>
        private volatile DataEntrySettings _dataEntrySettings;
        private volatile DeviceReports.DeviceReportSettings _deviceReportSettings;
        private volatile CaseReports.ReportSettings _caseReportSettings;
        private volatile SessionSecuritySettings _securitySettings;
        private volatile CaseAutoProcess.CaseAutoProcessSettings _caseAutoProcessSettings;
        private volatile DTxSettings _dtClientSettings;
        private volatile ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.DevCommSettings _devCommSettings;
        private volatile DownloadSettings _downloadSettings;
        private volatile DownloadWizardSettings _downloadWizardSettings;
        private volatile ImportingSettings.ImportingSettings _importingServiceSettings;
        private volatile DatabaseSettings _masterDatabaseSettings;
        private volatile CprAnalysisSettings _cprAnalysisSettings;
        private volatile CalibrationSettings _calibrationSettings;
        private volatile FeatureConfig _featureInfo;
        private volatile CaseAndDeviceFileConfig _caseAndDeviceFileSettings;
        private volatile ColorSchemasConfig.ColorSchemasConfig _displayColorSchemasConfig;
        private volatile ColorSchemasConfig.ColorSchemasConfig _printColorSchemasConfig;
        private volatile DirCaseListSettings _dirCaseListSettings;
        private volatile MeasurementSettings _measurementUnits;
        private volatile BuckleConfig _buckleSettings;
        /// <summary>
        /// Typed as the interface, unlike the other fields, which hold concrete classes; only the
        /// GeneralSettings getter assigns it.
        /// </summary>
        private volatile IGeneralSettings _generalSettings;

        #endregion

        #region Fields:for thread-safety

        /// <summary>
        /// One readonly locker per lazy property, so building one feature's settings does not block
        /// the first read of another, except where a getter deliberately nests a second lock.
        /// </summary>
        private readonly object _generalSettingsLocker = new object();
        private readonly object _buckleSettingsLocker = new object();
        private readonly object _measurementSettingsLocker = new object();
        private readonly object _dirCaseListSettingsLocker = new object();
        /// <summary>
        /// The print and display config lockers are taken outside _colorSchemasLocker when those
        /// configs are built, never inside it.
        /// </summary>
        private readonly object _printColorSchemasConfigLocker = new object();
        private readonly object _displayColorSchemasConfigLocker = new object();
        private readonly object _caseAndDeviceFileSettingsLocker = new object();
        private readonly object _featureConfigLocker = new object();
        private readonly object _calibrationSettingsLocker = new object();
        private readonly object _cprAnalysisSettingsLocker = new object();
        private readonly object _masterDatabaseSettingsLocker = new object();
        private readonly object _importingServiceSettingsLocker = new object();
        private readonly object _downloadWizardSettingsLocker = new object();
        private readonly object _downloadSettingsLocker = new object();
        private readonly object _devCommSettingsLocker = new object();
        private readonly object _dtClientSettingsLocker = new object();
        private readonly object _caseAutoProcessSettingsLocker = new object();
        private readonly object _securitySettingsLocker = new object();
        private readonly object _caseReportsSettingsLocker = new object();
        private readonly object _deviceReportSettingsLocker = new object();
        private readonly object _dataEntrySettingsLocker = new object();
        private readonly object _colorSchemasLocker = new object();

        #endregion

        /// <summary>
        /// Passes null as the first base argument along with the given root and location; no
        /// settings object is created here, each one waits for its first property read.
        /// </summary>
        internal FeatureSpecificSettings(RootKeys rootKeys, SettingLocation location)
            : base(null, rootKeys, location)
        {
        }

        /// <summary>
        /// Gets the branch of Case Viewer (MC|CodeStatReviewer) for well known branches 
        /// or the current registry branch for any other branch.
        /// </summary>
        private string GetCaseViewOrDefaultRegistryBranch()
        {
            // Evaluated each time a lazy getter builds its object, so it reflects
            // IsWellKnownBranch at that moment: a bag at the Sdk location resolves to
            // ProvideRegistryBranch(CodeStatReviewer), and any other bag to its own
            // RegistryBranch.
            return IsWellKnownBranch(SettingLocation.Sdk)
                       ? RegistryBranchProvider.ProvideRegistryBranch(SettingLocation.CodeStatReviewer)
                       : RegistryBranch;
        }
    }
}
