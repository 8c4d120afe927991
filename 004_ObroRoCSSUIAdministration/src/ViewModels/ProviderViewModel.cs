/*
 * Lists the event providers from a repository session and lets the user add, edit and delete them,
 * working directly on the session's EventProviders set. CanApplyChanges reports whether that set
 * has changes, and SaveChanges or CancelChanges hand it to SynchronizeProviders with Default or
 * RejectChanges. ProviderRecords is rebuilt from the repository on every read, and
 * NotifyPropertyChanged("ProviderRecords") prompts bindings to read it again. Add and edit raise a
 * signal to show a dialog and then read the dialog model's result, and a confirmed result goes
 * through AddEditProvider. Every command needs AllowChanges, and edit and delete also need a
 * selection.
 */
using System.Collections.ObjectModel;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.CodeStatDataAccess.Abstract;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    /// <summary>
    /// ViewModel class for the Provider view.
    /// </summary>
    public class ProviderViewModel : PageViewModel
    {
        private readonly IDatabaseRepositorySession _dbRepositorySession;

        private AddEditProviderViewModel _addEditProviderViewModel;
        private readonly Signal<DialogLauncherResult> _showAddEditProviderSignal;

        private ProviderEntryViewModel _selectedProvider;

        private DelegateCommand _showAddProviderCommand;
        private DelegateCommand _showEditProviderCommand;
        private DelegateCommand _deleteProviderCommand;

        public ProviderViewModel(IDatabaseRepositorySession dbRepositorySession, bool allowChanges)
            : base(LocalizableStrings.ProvidersCaption, allowChanges)
        {
            _dbRepositorySession = dbRepositorySession;

            _showAddEditProviderSignal = new Signal<DialogLauncherResult>();
            // A failed dialog launch is turned into an exception by this handler, so it is
            // attached once here, before any command can set the signal.
            _showAddEditProviderSignal.SignalReset += ShowAddEditProviderSignalReset;
        }

        public ObservableCollection<ProviderEntryViewModel> ProviderRecords
        {
            get
            {
                // Each read creates a new collection from the repository entities, sorted by
                // ProviderId, with one entry per entity.
                var providersViewModel = new ObservableCollection<ProviderEntryViewModel>();

                foreach (var providerEntity in _dbRepositorySession.ConfigurationAccessor.EventProviders.OrderBy(x => x.ProviderId))
                {
                    providersViewModel.Add(new ProviderEntryViewModel(providerEntity.ProviderId, providerEntity.Name.FirstName, providerEntity.Name.MiddleName, 
                                                                      providerEntity.Name.LastName, providerEntity.Type, providerEntity.IsUsed));
                }

                return providersViewModel;
            }
        }

        public ProviderEntryViewModel SelectedProvider
        {
            get { return _selectedProvider; }
            set
            {
                ChangeRefProperty("SelectedProvider", ref _selectedProvider, value);
            }
        }

        public AddEditProviderViewModel AddEditProviderViewModel
        {
            get { return _addEditProviderViewModel; }
            private set
            {
                ChangeRefProperty("AddEditProviderViewModel", ref _addEditProviderViewModel, value);
            }
        }

        #region ShowAddEditProviderSignal Methods

        public Signal<DialogLauncherResult> ShowAddEditProviderSignal
        {
            get { return _showAddEditProviderSignal; }
        }

        public ICommand ShowAddProviderCommand
        {
            // The command is created on first read and cached, so every binding gets the same
            // instance, enabled by CanAddProvider.
            get { return _showAddProviderCommand ?? (_showAddProviderCommand = new DelegateCommand(ShowAddProvider, CanAddProvider)); }
        }

        private bool CanAddProvider()
        {
            return AllowChanges;
        }

        private void ShowAddProvider()
        {
            // The dialog model gets the current records as well as the caption. The provider ID
            // field is enabled only when adding, so an edited provider keeps the ID that
            // AddEditProvider uses to find it.
            AddEditProviderViewModel = new AddEditProviderViewModel(LocalizableStrings.AddProvider, ProviderRecords)
                                       {
                                           CurrentProviderEntry = { IsProviderIdEnabled = true }
                                       };
            // DialogResult is read right after Set, so this code relies on the dialog having
            // finished by the time Set returns.
            _showAddEditProviderSignal.Set();

            // DialogResult is a nullable bool. Only an explicit true goes on, while null or false
            // leaves the repository untouched.
            if (AddEditProviderViewModel.DialogResult != null && (bool)AddEditProviderViewModel.DialogResult)
            {
                var addedProviderViewModel = new ProviderEntryViewModel(AddEditProviderViewModel);

                ProviderRecords.Add(addedProviderViewModel);

                AddEditProvider(addedProviderViewModel);
            }

            SortingProviderRecords(ProviderRecords);

            // Clearing the selection disables edit and delete until a provider is picked again.
            SelectedProvider = null;
        }

        public ICommand ShowEditProviderCommand
        {
            get { return _showEditProviderCommand ?? (_showEditProviderCommand = new DelegateCommand(ShowEditProvider, CanEditProvider)); }
        }

        private void ShowEditProvider()
        {
            // Guards against a direct call without a selection. Through the command,
            // CanEditProvider already requires one.
            if (SelectedProvider == null || ProviderRecords.Count == 0)
            {
                return;
            }
            AddEditProviderViewModel = new AddEditProviderViewModel(LocalizableStrings.EditProvider, SelectedProvider)
                                       {
                                           CurrentProviderEntry = { IsProviderIdEnabled = false }
                                       };
            _showAddEditProviderSignal.Set();

            if (AddEditProviderViewModel.DialogResult != null && (bool)AddEditProviderViewModel.DialogResult)
            {
                // The selected entry is updated in place so that its fields match what was
                // confirmed in the dialog.
                SelectedProvider.FirstName = AddEditProviderViewModel.CurrentProviderEntry.FirstName;
                SelectedProvider.MiddleName = AddEditProviderViewModel.CurrentProviderEntry.MiddleName;
                SelectedProvider.LastName = AddEditProviderViewModel.CurrentProviderEntry.LastName;
                SelectedProvider.ProviderId = AddEditProviderViewModel.CurrentProviderEntry.ProviderId;
                SelectedProvider.Type = AddEditProviderViewModel.CurrentProviderEntry.Type;

                // A new entry built from the dialog model carries the unchanged ProviderId, so
                // AddEditProvider updates the existing entity rather than adding one.
                AddEditProvider(new ProviderEntryViewModel(AddEditProviderViewModel));
            }

            SelectedProvider = null;
        }

        private bool CanEditProvider()
        {
            return (SelectedProvider != null) && (AllowChanges);
        }

        public ICommand DeleteProviderCommand
        {
            get { return _deleteProviderCommand ?? (_deleteProviderCommand = new DelegateCommand(DeleteProvider, CanDeleteProvider)); }
        }

        private void DeleteProvider()
        {
            if (SelectedProvider == null || ProviderRecords.Count == 0)
            {
                return;
            }

            // The format string receives the first name, the last name and the ID as arguments 0,
            // 1 and 2.
            var message = string.Format(LocalizableStrings.DeleteProviderMessageBox,
                              SelectedProvider.FirstName,
                              SelectedProvider.LastName,
                              SelectedProvider.ProviderId);

            var dialogResult = OnRequestDisplay(message, MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (dialogResult == MessageBoxResult.Yes)
            {
                // The repository delete runs first because it looks the entity up through
                // SelectedProvider.ProviderId.
                DeleteProviderFromRepository();
                ProviderRecords.Remove(SelectedProvider);
                NotifyPropertyChanged("ProviderRecords");
            }
        }

        private bool CanDeleteProvider()
        {
            // Providers flagged IsUsed cannot be deleted, even when changes are allowed.
            return AllowChanges && (SelectedProvider != null) && !SelectedProvider.IsUsed;
        }

        private void DeleteProviderFromRepository()
        {
            var eventProviderList = _dbRepositorySession.ConfigurationAccessor.EventProviders;
            var deletedProviderEntity = eventProviderList.ByProviderId(SelectedProvider.ProviderId);

            // If no entity has this ID, nothing is deleted and no error is raised.
            if (deletedProviderEntity != null)
            {
                eventProviderList.Delete(deletedProviderEntity);
            }
        }

        #endregion ShowAddEditProviderSignal Methods

        public override bool CanApplyChanges()
        {
            // Apply is offered only while EventProviders reports changes, such as those made by
            // AddEditProvider or DeleteProviderFromRepository.
            return _dbRepositorySession.ConfigurationAccessor.EventProviders.IsChanged();
        }

        public override void SaveChanges()
        {
            _dbRepositorySession.ConfigurationAccessor.SynchronizeProviders(SynchronizationOptions.Default);
        }

        public override void CancelChanges()
        {
            // RejectChanges discards the edits made through this page.
            _dbRepositorySession.ConfigurationAccessor.SynchronizeProviders(SynchronizationOptions.RejectChanges);
        }

        private void AddEditProvider(ProviderEntryViewModel providerEntryViewModel)
        {
            // Add and edit share this path: the entity is fetched or created by ProviderId. Only
            // the name parts and Type are copied, and IsUsed is left as the entity holds it.
            IEventProviderEntity eventProviderEntity = 
                _dbRepositorySession.ConfigurationAccessor.EventProviders.GetExistingOrCreateNew(providerEntryViewModel.ProviderId);

            eventProviderEntity.Name.FirstName = providerEntryViewModel.FirstName;
            eventProviderEntity.Name.MiddleName = providerEntryViewModel.MiddleName;
            eventProviderEntity.Name.LastName = providerEntryViewModel.LastName;
            eventProviderEntity.Type = providerEntryViewModel.Type;

            // Prompts bindings to read ProviderRecords again, and the new read reflects this
            // repository change.
            NotifyPropertyChanged("ProviderRecords");
        }

        #region Methods

        /// <summary>
        /// Puts the collection into ProviderId order by assigning each slot. OrderBy buffers every
        /// item before yielding the first one, so replacing slots during the loop does not change
        /// the sequence. For example, IDs 3, 1, 2 become 1, 2, 3 in slots 0, 1, 2.
        /// </summary>
        private static void SortingProviderRecords(ObservableCollection<ProviderEntryViewModel> providerRecords)
        {
            var count = 0;

            foreach (var providerEntryViewModel in providerRecords.OrderBy(x => x.ProviderId))
            {
                providerRecords[count] = providerEntryViewModel;
                count++;
            }
        }

        private static void ShowAddEditProviderSignalReset(object sender, SignalResetEventArgs<DialogLauncherResult> e)
        {
            // A launch result that did not succeed stops the operation with a
            // ResuscitationSuiteException and the non-localized message.
            if (!e.ProcessingResult.IsSucceeded())
            {
                throw new ResuscitationSuiteException(NonLocalizableStrings.UnableToShowAddProviderView);
            }
        }

        #endregion Methods
    }
}
