/*
 * Backs a dialog that adds or edits one provider entry and enables OK only for a usable provider
 * id. In add mode the dialog starts from a blank entry and checks the id against the existing
 * entries. In edit mode it works on a fresh copy of the chosen entry and has no list to check
 * against. The caller reads CurrentProviderEntry after DialogResult becomes true.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class AddEditProviderViewModel : ViewModelBase
    {
        #region data members

        private bool? _dialogResult;
        private readonly ProviderEntryViewModel _currentProviderEntryViewModel;
        private readonly ObservableCollection<ProviderEntryViewModel> _entries;
        private DelegateCommand _okCommand;
        #endregion

        #region constructors

        /// <summary>
        /// Add mode: the list is kept only for the duplicate-id check in CanOkExecuted.
        /// </summary>
        public AddEditProviderViewModel(string caption, ObservableCollection<ProviderEntryViewModel> entries)
        {
            Caption = caption;
            _entries = entries;
            _currentProviderEntryViewModel = new ProviderEntryViewModel();
        }

        /// <summary>
        /// Edit mode: _entries stays null, so CanOkExecuted skips the duplicate check and rejects
        /// only a null or blank id.
        /// </summary>
        public AddEditProviderViewModel(string caption, ProviderEntryViewModel providerEntryViewModel)
        {
            Caption = caption;
            // The dialog edits a new entry built from the six values, so its edits leave the
            // passed-in entry unchanged.
            _currentProviderEntryViewModel = new ProviderEntryViewModel(providerEntryViewModel.ProviderId, providerEntryViewModel.FirstName,
                providerEntryViewModel.MiddleName, providerEntryViewModel.LastName, providerEntryViewModel.Type, providerEntryViewModel.IsUsed);
        }
        #endregion

        #region properties

        public string Caption { get; set; }

        public ProviderEntryViewModel CurrentProviderEntry
        {
            get
            {
                return _currentProviderEntryViewModel;
            }
        }

        public bool? DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
                NotifyPropertyChanged("DialogResult");
            }
        }
        #endregion

        #region commands
        public ICommand OkCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new DelegateCommand(OkButtonClick, CanOkExecuted));
            }
        }

        void OkButtonClick()
        {
            DialogResult = true;
        }

        bool CanOkExecuted()
        {
            // This parses as (list given and id already taken) or id null. Example: entries hold
            // "P1"; "P1" or a null id returns false, "   " passes here but fails the trimmed check
            // below, and "P2" returns true.
            if (_entries!=null && _entries.Any(providerEntryViewModel => providerEntryViewModel.ProviderId == CurrentProviderEntry.ProviderId) || CurrentProviderEntry.ProviderId == null)
            {
                return false;
            }

            return !string.IsNullOrEmpty(CurrentProviderEntry.ProviderId.Trim());
        }

        #endregion
    }
}
