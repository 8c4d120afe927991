/*
 * Backs the general settings page: two parallel storage sections for site id and organization, a
 * report option, and display and print color scheme choices. The SYSALIO section reads and writes
 * the product configuration directly. The database section exists only when a repository session
 * is given; it edits the session's configuration settings, which SaveChanges synchronizes and
 * CancelChanges rejects. Each section can copy its two values from the other through the host
 * reference it keeps. The color scheme lists are filled from the configured schemes, and a
 * selection writes the active scheme back to the configuration. A customization signal rebuilds
 * both lists when it reports success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class GeneralViewModel : PageViewModel
    {
        #region Nested types

        #region Nested Type: SysalioSettingsViewModel

        /// <summary>
        /// SYSALIO section: its site id and organization map straight onto the product
        /// configuration's general settings, so every edit lands there at once.
        /// </summary>
        public sealed class SysalioSettingsViewModel : StorageSettingsViewModel
        {
            #region data members
            private readonly IProductConfiguration _productConfiguration;
            #endregion

            #region constructor(s)
            /// <summary>
            /// The host is passed to the base so the copy routine can reach the database section.
            /// </summary>
            public SysalioSettingsViewModel(GeneralViewModel generalViewModel, IProductConfiguration productConfiguration)
                : base(generalViewModel)
            {
                _productConfiguration = productConfiguration;

                // The SYSALIO side never shows population served, which is stored only in the
                // database.
                StorageSettingsCaption = LocalizableStrings.SysalioSettingsCaption;
                CopySettingsFromAnotherStorageLabel = LocalizableStrings.CopySettingsFromCurrentDatabaseLabel;
                IsPopulationServedVisible = false;
                // The label text is formatted with the product name looked up from the
                // application-wide product info service.
                DataSourceDescriptionLabel = string.Format(LocalizableStrings.GeneralViewCaseFileDataSourceLabel, ApplicationWideServices.Lookup<IProductInfoService>().ProductName);
            }
            #endregion

            #region overridden properties
            /// <summary>
            /// Shown as the data source description but stored as the configuration's SiteId.
            /// </summary>
            public override string DataSourceDescription
            {
                get
                {
                    return _productConfiguration.FeatureSpecificSettings.GeneralSettings.SiteId;
                }
                set
                {
                    _productConfiguration.FeatureSpecificSettings.GeneralSettings.SiteId = value;
                    NotifyPropertyChanged("DataSourceDescription");
                }
            }

            public override string Organization
            {
                get
                {
                    return _productConfiguration.FeatureSpecificSettings.GeneralSettings.Organization;
                }
                set
                {
                    _productConfiguration.FeatureSpecificSettings.GeneralSettings.Organization = value;
                    NotifyPropertyChanged("Organization");
                }
            }

            /// <summary>
            /// Overrides the abstract property with a plain auto-property; the constructor sets it
            /// once, and this code raises no change notification for it.
            /// </summary>
            public override bool IsPopulationServedVisible
            {
                get;
                protected set;
            }

            public override string DataSourceDescriptionLabel
            {
                get;
                protected set;
            }
            #endregion

            #region overridden functions
            /// <summary>
            /// Pulls the database section's current site id and organization into the product
            /// configuration; population served is not copied. DatabaseSettings exists only when a
            /// session was given, and only then does the host set IsCopyCommandVisible.
            /// </summary>
            protected override void CopySettingsFromAnotherStorage()
            {
                DataSourceDescription = HostVm.DatabaseSettings.DataSourceDescription;
                Organization = HostVm.DatabaseSettings.Organization;
            }
            #endregion
        }

        #endregion

        #region Nested Type: DatabaseSettingsViewModel

        /// <summary>
        /// Database section: site id and organization read and write the session's configuration
        /// settings. Population served goes through a local nullable field, so the value can be
        /// empty without an empty value being stored.
        /// </summary>
        public sealed class DatabaseSettingsViewModel : StorageSettingsViewModel
        {
            #region data members
            private readonly IDatabaseRepositorySession _dbRepositorySession;
            private int? _populationServed;
            #endregion

            #region constructor(s)
            public DatabaseSettingsViewModel(GeneralViewModel generalViewModel, IDatabaseRepositorySession dbRepositorySession)
                : base(generalViewModel)
            {
                _dbRepositorySession = dbRepositorySession;
                StorageSettingsCaption = LocalizableStrings.CurrentDatabaseSettingsCaption;
                CopySettingsFromAnotherStorageLabel = LocalizableStrings.CopySettingsFromSYSALIOLabel;
                // Loaded once here; after that the getter returns the field, not the settings.
                _populationServed = _dbRepositorySession.ConfigurationAccessor.Settings.PopulationServed;
                IsPopulationServedVisible = true;
                DataSourceDescriptionLabel = LocalizableStrings.GeneralViewDatabaseDataSourceLabel;
            }
            #endregion

            #region overridden properties
            public override string DataSourceDescription
            {
                get
                {
                    return _dbRepositorySession.ConfigurationAccessor.Settings.SiteId;
                }
                set
                {
                    _dbRepositorySession.ConfigurationAccessor.Settings.SiteId = value;
                    NotifyPropertyChanged("DataSourceDescription");
                }
            }

            public override string Organization
            {
                get
                {
                    return _dbRepositorySession.ConfigurationAccessor.Settings.Organization;
                }
                set
                {
                    _dbRepositorySession.ConfigurationAccessor.Settings.Organization = value;
                    NotifyPropertyChanged("Organization");
                }
            }

            public override bool IsPopulationServedVisible
            {
                get;
                protected set;
            }

            public override int? PopulationServed
            {
                get
                {
                    return _populationServed;
                }
                set
                {
                    // The settings are touched only when ChangeNullableProperty returns true. A
                    // null clears the field but leaves the stored setting at its last number, and
                    // the indexer then reports the field invalid. Example: typing 5000 and then
                    // clearing it leaves the field null and the settings at 5000.
                    if (ChangeNullableProperty("PopulationServed", ref _populationServed, value))
                    {
                        if (value != null)
                        {
                            _dbRepositorySession.ConfigurationAccessor.Settings.PopulationServed = value.Value;
                        }
                    }
                }
            }

            /// <summary>
            /// Validation lookup by property name. Only PopulationServed is checked here. Its key
            /// is the section caption plus the column name, so the key differs per section. Other
            /// names fall through to the base lookup.
            /// </summary>
            public override string this[string columnName]
            {
                get
                {
                    if (columnName == "PopulationServed")
                    {
                        string err = StorageSettingsCaption + columnName;
                        if (PopulationServed == null)
                        {
                            return HostVm.ValidationFailed(err, ObroRo.Common.Presentation.Resources.LocalizableStrings.InvalidData);
                        }
                        return HostVm.ValidationSucceeded(err);
                    }
                    return base[columnName];
                }
            }

            /// <summary>
            /// Exposed so the host can check for changes, save and reject through the same session.
            /// </summary>
            public IDatabaseRepositorySession DbRepositorySession
            {
                get
                {
                    return _dbRepositorySession;
                }
            }

            public override string DataSourceDescriptionLabel
            {
                get;
                protected set;
            }
            #endregion

            #region overridden functions
            /// <summary>
            /// Copies the SYSALIO values into the database settings. They are saved on the next
            /// SaveChanges.
            /// </summary>
            protected override void CopySettingsFromAnotherStorage()
            {
                // Both assignments go through the property setters, so each raises its change
                // notification; population served is not copied.
                DataSourceDescription = HostVm.SysalioSettings.DataSourceDescription;
                Organization = HostVm.SysalioSettings.Organization;
            }
            #endregion
        }

        #endregion

        #region Nested Type: StorageSettingsViewModel

        /// <summary>
        /// Common shape of both sections: a caption and labels set by the subclass constructor, the
        /// two editable values, and a lazily created copy command that calls the subclass's copy
        /// routine. HostVm gives a section access to its sibling.
        /// </summary>
        public abstract class StorageSettingsViewModel : ViewModelBase
        {
            #region data members
            private DelegateCommand _copySettingsFromAnotherStorageCommand;
            #endregion

            #region properties
            public GeneralViewModel HostVm
            {
                get;
                protected set;
            }

            public string StorageSettingsCaption
            {
                get;
                protected set;
            }

            public abstract string DataSourceDescriptionLabel
            {
                get;
                protected set;
            }

            public abstract string DataSourceDescription
            {
                get;
                set;
            }

            public abstract string Organization
            {
                get;
                set;
            }


            public string CopySettingsFromAnotherStorageLabel
            {
                get;
                protected set;
            }

            public abstract bool IsPopulationServedVisible
            {
                get;
                protected set;
            }


            /// <summary>
            /// The base version is a plain auto-property without notification; only the database
            /// section overrides it with a stored, validated value.
            /// </summary>
            public virtual int? PopulationServed
            {
                get;
                set;
            }

            /// <summary>
            /// The host sets this only when both sections exist; otherwise it stays false.
            /// </summary>
            public bool IsCopyCommandVisible
            {
                get;
                set;
            }
            #endregion

            #region constructor(s)
            protected StorageSettingsViewModel(GeneralViewModel generalViewModel)
            {
                HostVm = generalViewModel;
            }
            #endregion

            #region commands

            public ICommand CopySettingsFromAnotherStorageCommand
            {
                get
                {
                    // Created on first read and reused afterwards; it is built with no can-execute
                    // callback.
                    return _copySettingsFromAnotherStorageCommand ?? (_copySettingsFromAnotherStorageCommand = new DelegateCommand(CopySettingsFromAnotherStorage));
                }
            }

            protected abstract void CopySettingsFromAnotherStorage();

            #endregion
        }

        #endregion
        #endregion

        #region data menbers
        private readonly IProductConfiguration _productConfiguration;
        private OptionViewModel<IColorScheme> _selectedDisplayColorSchema;
        private OptionViewModel<IColorScheme> _selectedPrintColorSchema;
        private readonly Signal<bool> _launchDisplayConfigSignal;
        private DelegateCommand _customizeColorSchemesCommand;
        #endregion

        #region constructors
        public GeneralViewModel(IDatabaseRepositorySession dbRepositorySession, IProductConfiguration productConfiguration,
            bool allowChanges)
            : base(LocalizableStrings.GeneralCaption, allowChanges)
        {
            // Setup the SYSALIO VM
            _productConfiguration = productConfiguration;
            // The SYSALIO section is created for every host, with or without a session.
            SysalioSettings = new SysalioSettingsViewModel(this, productConfiguration);

            // With no session, only the SYSALIO section exists and neither section offers copying.
            if (dbRepositorySession != null)
            {
                // Both sections offer copying only when the database section exists, because each
                // one copies from the other.
                DatabaseSettings = new DatabaseSettingsViewModel(this, dbRepositorySession)
                {
                    IsCopyCommandVisible = true
                };
                SysalioSettings.IsCopyCommandVisible = true;
            }

            // The display and print lists hold separate item objects built from the same
            // configured schemes, so the two selections are independent objects.
            DisplayColorSchemas = new ObservableCollection<OptionViewModel<IColorScheme>>();
            foreach(IColorScheme colorScheme in _productConfiguration.FeatureSpecificSettings.ColorSchemas)
            {
                DisplayColorSchemas.Add(new OptionViewModel<IColorScheme>(colorScheme.Name, colorScheme));
            }

            // Matched by scheme name against the active display scheme, giving null if no name
            // matches. The field is set directly, so construction neither writes ActiveScheme back
            // nor raises a notification.
            _selectedDisplayColorSchema =
                DisplayColorSchemas.FirstOrDefault(currentUnitsViewModel => _productConfiguration.FeatureSpecificSettings.DisplayColorSchemasConfig.ActiveScheme.Name.Equals(currentUnitsViewModel.Value.Name));

            PrintColorSchemas = new ObservableCollection<OptionViewModel<IColorScheme>>();
            foreach(IColorScheme colorScheme in _productConfiguration.FeatureSpecificSettings.ColorSchemas)
            {
                PrintColorSchemas.Add(new OptionViewModel<IColorScheme>(colorScheme.Name, colorScheme));
            }

            // The same name match against the active print scheme, also set through the field.
            _selectedPrintColorSchema =
                PrintColorSchemas.FirstOrDefault(currentUnitsViewModel => _productConfiguration.FeatureSpecificSettings.PrintColorSchemasConfig.ActiveScheme.Name.Equals(currentUnitsViewModel.Value.Name));

            _launchDisplayConfigSignal = new Signal<bool>();
            // When a customization round ends, the reset handler decides whether to rebuild the
            // lists.
            _launchDisplayConfigSignal.SignalReset += LaunchDisplayConfigSignal_OnSignalReset;
        }

        #endregion

        #region properties

        /// <summary>
        /// True only when the constructor received a session; it guards the database calls in
        /// CanApplyChanges, SaveChanges and RefreshSettings.
        /// </summary>
        public bool AreDatabaseSettingsVisible
        {
            get
            {
                return DatabaseSettings != null;
            }
        }

        public DatabaseSettingsViewModel DatabaseSettings
        {
            get;
            private set;
        }

        public SysalioSettingsViewModel SysalioSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Writes straight into the product configuration's case report settings.
        /// </summary>
        public bool ShowPatientInfoOnReports
        {
            get
            {
                return _productConfiguration.FeatureSpecificSettings.CaseReportSettings.ShowPatient;
            }
            set
            {
                _productConfiguration.FeatureSpecificSettings.CaseReportSettings.ShowPatient = value;
                NotifyPropertyChanged("ShowPatientInfoOnReports");
            }
        }

        /// <summary>
        /// Gets the collection of possible display color schemas
        /// </summary>
        public ObservableCollection<OptionViewModel<IColorScheme>> DisplayColorSchemas
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the currently selected display color scheme.
        /// </summary>
        public OptionViewModel<IColorScheme> SelectedDisplayColorSchema
        {
            get
            {
                return _selectedDisplayColorSchema;
            }

            set
            {
                // A null or the already selected item is ignored, so ActiveScheme keeps its last
                // value. Otherwise the configuration is updated before the property change is
                // announced.
                if (_selectedDisplayColorSchema != value && value != null)
                {
                    _productConfiguration.FeatureSpecificSettings.DisplayColorSchemasConfig.ActiveScheme = value.Value;
                    ChangeRefProperty("SelectedDisplayColorSchema", ref _selectedDisplayColorSchema, value);
                }
            }
        }

        /// <summary>
        /// Gets the collection of possible print color schemas
        /// </summary>
        public ObservableCollection<OptionViewModel<IColorScheme>> PrintColorSchemas
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the currently selected print color scheme.
        /// </summary>
        public OptionViewModel<IColorScheme> SelectedPrintColorSchema
        {
            get
            {
                return _selectedPrintColorSchema;
            }

            set
            {
                if(_selectedPrintColorSchema != value && value != null)
                {
                    _productConfiguration.FeatureSpecificSettings.PrintColorSchemasConfig.ActiveScheme = value.Value;
                    ChangeRefProperty("SelectedPrintColorSchema", ref _selectedPrintColorSchema, value);
                }
            }
        }
        #endregion

        #region signals
        public Signal<bool> LaunchDisplayConfigSignal
        {
            get
            {
                return _launchDisplayConfigSignal;
            }
        }
        #endregion

        #region commands
        public ICommand CustomizeColorSchemesCommand
        {
            get
            {
                return _customizeColorSchemesCommand ?? (_customizeColorSchemesCommand = new DelegateCommand(CustomizeColorScheme));
            }
        }
        #endregion

        #region public functions

        /// <summary>
        /// Reports pending changes when the database settings say they changed; otherwise it defers
        /// to the base page.
        /// </summary>
        public override bool CanApplyChanges()
        {
            if (AreDatabaseSettingsVisible)
            {
                if (DatabaseSettings.DbRepositorySession.ConfigurationAccessor.Settings.IsChanged())
                {
                    return true;
                }
            }
            return base.CanApplyChanges();
        }

        /// <summary>
        /// Only the database session's settings are synchronized here; this method does not save
        /// edits made to the product configuration.
        /// </summary>
        public override void SaveChanges()
        {
            if (AreDatabaseSettingsVisible)
            {
                DatabaseSettings.DbRepositorySession.ConfigurationAccessor.SynchronizeSettings();
            }
        }

        public override void CancelChanges()
        {
            RefreshSettings();
        }

        #endregion

        #region private functions
        private void CustomizeColorScheme()
        {
            // Setting the signal requests the customization step, and the outcome comes back
            // through SignalReset.
            _launchDisplayConfigSignal.Set();
        }

        private void LaunchDisplayConfigSignal_OnSignalReset(object sender, SignalResetEventArgs<bool> e)
        {
            // Only a true processing result rebuilds the lists.
            if ( e.ProcessingResult )
            {
                UpdateColorSchemas();
            }
        }

        private void UpdateColorSchemas()
        {
            // Store Selection
            var displayIndex = DisplayColorSchemas.TakeWhile(colorSchemasViewModel => colorSchemasViewModel != SelectedDisplayColorSchema).Count();
            // Both positions count the items before the selected one; if the selection is missing,
            // the count equals the old list length. Example: schemes A, B and C with B selected
            // give 1.
            var printIndex = PrintColorSchemas.TakeWhile(colorSchemasViewModel => colorSchemasViewModel != SelectedPrintColorSchema).Count();

            // Remove all current Schemas
            DisplayColorSchemas.Clear();
            // Both lists are cleared before refilling, so they stay index-aligned with the
            // configured schemes.
            PrintColorSchemas.Clear();

            // Add new schemas
            foreach(IColorScheme colorScheme in _productConfiguration.FeatureSpecificSettings.ColorSchemas)
            {
                DisplayColorSchemas.Add(new OptionViewModel<IColorScheme>(colorScheme.Name, colorScheme));
                PrintColorSchemas.Add(new OptionViewModel<IColorScheme>(colorScheme.Name, colorScheme));
            }

            // Reset selection
            if ((displayIndex >= 0) && (displayIndex < DisplayColorSchemas.Count))
            {
                // Selection is restored by position, not by name. The rebuilt items are new
                // objects, so the setter always sees a change and rewrites ActiveScheme with the
                // scheme now at that position. An index beyond the new list falls back to the
                // first scheme.
                SelectedDisplayColorSchema = DisplayColorSchemas[displayIndex];
            }
            else
            {
                SelectedDisplayColorSchema = DisplayColorSchemas[0];
            }

            if ((printIndex >= 0) && (printIndex < PrintColorSchemas.Count))
            {
                SelectedPrintColorSchema = PrintColorSchemas[printIndex];
            }
            else
            {
                SelectedPrintColorSchema = PrintColorSchemas[0];
            }
        }

        /// <summary>
        /// Rejects pending database setting changes; values already written into the product
        /// configuration are not reverted here.
        /// </summary>
        private void RefreshSettings()
        {
            // Refresh local settings
            if (AreDatabaseSettingsVisible)
            {
                DatabaseSettings.DbRepositorySession.ConfigurationAccessor.SynchronizeSettings(SynchronizationOptions.RejectChanges);
            }
        }
        #endregion
    }
}
