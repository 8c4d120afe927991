/*
 * Builds the administration dialog's settings pages and passes OK, Apply and Cancel on to them.
 * Database authorization decides which pages may edit. The shared feature-specific settings in the
 * product configuration are saved or reloaded once here when dirty, and each page saves or cancels
 * its own part. OK and Apply both go through SaveChanges, and Cancel goes through CancelChanges;
 * OK and Cancel then set DialogResult. CanOk has to run before CanApplyChanges can return true,
 * because CanOk is the only code that sets IsAdminTreeViewEnabled, which CanApplyChanges checks
 * first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.Common.Presentation.Controls;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.CodeStatDataAccess;
using ObroRo.CodeStatDataAccess.Abstract;
using Common.FeatureKey.Abstract;
using ObroRo.CodeStatDataModel;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public sealed class AdministrationViewModel : PageViewModel
    {
        /// <summary>
        /// Looked up once from the application-wide services. Several pages get this same object,
        /// so edits they write into its FeatureSpecificSettings are what AreRegistrySettingsDirty
        /// later reports.
        /// </summary>
        private readonly IProductConfiguration _productConfiguration;

        private readonly ObservableCollection<PageViewModel> _pages;
        private bool? _dialogResult;
        private DelegateCommand _okCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _applyCommand;

        public AdministrationViewModel(IDatabaseRepositorySession dbRepositorySession, bool showCaseIdsAndTimeTab = true)
            : base(String.Empty, true)
        {
            DisplayName = String.Format(LocalizableStrings.AdministrationCaption, ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName);
            _productConfiguration = ApplicationWideServices.Lookup<IConfigurationService>().Configuration;
            // False when there is no session or the session lacks ReadWrite access. The General
            // page and the database-backed pages then get allowChanges = false, while the
            // configuration-only pages are passed true.
            bool allowDbChanges = dbRepositorySession != null && dbRepositorySession.IsAuthorized(DatabaseAccessLevel.ReadWrite);
            // The first three pages are always present, in this order, and General starts
            // selected; the pages added below follow them.
            _pages = new ObservableCollection<PageViewModel>
                     {
                         new GeneralViewModel(dbRepositorySession, _productConfiguration, allowDbChanges) { IsSelected = true },
                         new DeviceReportsViewModel(_productConfiguration, true),
                         new MeasurementUnitsViewModel(_productConfiguration, true)
                     };
            if (showCaseIdsAndTimeTab)
            {
                _pages.Add(new CaseImportSettingsViewModel(true));
            }
            if (dbRepositorySession != null)
            {
                // The configuration accessor is synchronized before the database-backed pages are
                // constructed from the same session.
                dbRepositorySession.ConfigurationAccessor.SynchronizeAll();
                _pages.Add(new ProviderViewModel(dbRepositorySession, allowDbChanges));
                _pages.Add(new DataEntryFieldsViewModel(dbRepositorySession, allowDbChanges));
                _pages.Add(new UserAnnotationsViewModel(dbRepositorySession, allowDbChanges));
            }
            // The CPR analytics page appears only when the feature key enables that trait.
            if (_productConfiguration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(TraitTypeEnum.EnableCPRAddInFeature))
            {
                _pages.Add(new CprAnalyticsViewModel(_productConfiguration, true));
            }

            // The constructor ends with a save. It writes the shared settings if they are already
            // dirty, and it saves the pages if any of them reports applicable changes.
            SaveChanges();
        }

        /// <summary>
        /// Gets the command executed when the OK button is clicked
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Created once on first access. CanOk serves as the can-execute check, so the OK
                // button follows the validity of every page.
                return _okCommand ?? (_okCommand = new DelegateCommand(() => HandleExceptions(OkButtonClick), CanOk));
            }
        }

        /// <summary>
        /// This check has side effects. When any page refuses OK, the admin tree is disabled and
        /// WPF is asked to re-query command states, so Apply re-evaluates its own check, which
        /// reads this flag.
        /// </summary>
        public override bool CanOk()
        {
            if (Pages.Any(pageViewModel => !pageViewModel.CanOk()))
            {
                IsAdminTreeViewEnabled = false;
                CommandManager.InvalidateRequerySuggested();
                NotifyPropertyChanged("IsAdminTreeViewEnabled");
                return false;
            }
            IsAdminTreeViewEnabled = true;
            NotifyPropertyChanged("IsAdminTreeViewEnabled");
            return true;
        }

        private void OkButtonClick()
        {
            SaveChanges();
			DialogResult = true;
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => HandleExceptions(CancelButtonClick)));
            }
        }

        private void CancelButtonClick()
        {
            CancelChanges();
            DialogResult = false;
        }

        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new DelegateCommand(() => HandleExceptions(ApplyButtonClick), CanApplyChanges));
            }
        }

        /// <summary>
        /// Checks run in order: a disabled tree always blocks Apply, dirty shared settings are
        /// enough to allow it, and otherwise any single page with changes allows it.
        /// </summary>
        public override bool CanApplyChanges()
        {
            if (!IsAdminTreeViewEnabled)
            {
                return false;
            }
            if (AreRegistrySettingsDirty())
            {
                return true;
            }
            if (Pages.Any(pageViewModel => pageViewModel.CanApplyChanges()))
            {
                return true;
            }
            return false;
        }

        private void ApplyButtonClick()
        {
            SaveChanges();
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                _dialogResult = value;
                NotifyPropertyChanged("DialogResult");
            }
        }

        public bool IsAdminTreeViewEnabled { get; private set; }

        public override ObservableCollection<PageViewModel> Pages
        {
            get
            {
                return _pages;
            }
        }
        private void ReloadRegistrySettings()
        {
            if (AreRegistrySettingsDirty())
            {
                _productConfiguration.FeatureSpecificSettings.Reload();
            }
        }

        /// <summary>
        /// Once any page reports changes, every page with AllowChanges is saved, not only the
        /// changed ones. For example, if only Device reports has changes and the session lacks
        /// ReadWrite, every page constructed with allowChanges true is saved and the database pages
        /// are skipped.
        /// </summary>
        public override void SaveChanges()
        {
            if (AreRegistrySettingsDirty())
            {
                _productConfiguration.FeatureSpecificSettings.Save();
            }

            if (Pages.Any(page => page.CanApplyChanges()))
            {
                foreach (var page in Pages)
                {
                    if (page.AllowChanges)
                    {
                        page.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// A reload happens only if the shared settings are dirty. Every page is then cancelled
        /// whatever its AllowChanges value.
        /// </summary>
        public override void CancelChanges()
        {
            ReloadRegistrySettings();
            foreach (var page in Pages)
            {
                page.CancelChanges();
            }
        }

        private bool AreRegistrySettingsDirty()
        {
            return _productConfiguration.FeatureSpecificSettings.IsDirty;
        }
    }
}
