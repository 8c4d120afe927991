/*
 * Holds one provider's id, names and type as change-notifying properties for binding. It also
 * carries a read-only used flag and a flag for whether the id may be edited. An entry is built
 * empty, from explicit values, or from the entry currently held by an add/edit provider dialog.
 */
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CSS.UI.Administration.ViewModels {
    public class ProviderEntryViewModel : ViewModelBase {
        #region data members

        private string _providerId;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        private string _type;
        /// <summary>
        /// Set only by the six-argument constructor; the other two constructors leave it false.
        /// </summary>
        private readonly bool _isUsed;
        /// <summary>
        /// No constructor sets this, so it starts false until a caller enables it.
        /// </summary>
        private bool _isProviderIdEnabled;
        #endregion

        #region constructors

        public ProviderEntryViewModel() {
        }

        public ProviderEntryViewModel(string providerId, string firstName, string middleName, string lastName,
            string type, bool isUsed) {
            ProviderId = providerId;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            Type = type;
            _isUsed = isUsed;
        }

        /// <summary>
        /// Copies the five editable values from the dialog's current entry. IsUsed and
        /// IsProviderIdEnabled are not carried over and stay false.
        /// </summary>
        public ProviderEntryViewModel(AddEditProviderViewModel addEditProviderViewModel) {
            ProviderId = addEditProviderViewModel.CurrentProviderEntry.ProviderId;
            FirstName = addEditProviderViewModel.CurrentProviderEntry.FirstName;
            MiddleName = addEditProviderViewModel.CurrentProviderEntry.MiddleName;
            LastName = addEditProviderViewModel.CurrentProviderEntry.LastName;
            Type = addEditProviderViewModel.CurrentProviderEntry.Type;
        }
        #endregion

        #region properties

        public string ProviderId {
            get {
                return _providerId;
            }
            set {
                ChangeRefProperty("ProviderId", ref _providerId, value);
            }
        }

        public string FirstName {
            get {
                return _firstName;
            }
            set {
                ChangeRefProperty("FirstName", ref _firstName, value);
            }
        }

        public string MiddleName {
            get {
                return _middleName;
            }
            set {
                ChangeRefProperty("MiddleName", ref _middleName, value);
            }
        }

        public string LastName {
            get {
                return _lastName;
            }
            set {
                ChangeRefProperty("LastName", ref _lastName, value);
            }
        }

        public string Type {
            get {
                return _type;
            }
            set {
                ChangeRefProperty("Type", ref _type, value);
            }
        }

        /// <summary>
        /// Read-only: the used state comes only from the constructor and cannot change for the life
        /// of the entry.
        /// </summary>
        public bool IsUsed {
            get {
                return _isUsed;
            }
        }

        public bool IsProviderIdEnabled {
            get {
                return _isProviderIdEnabled;
            }
            set {
                ChangeValueProperty("IsProviderIdEnabled", ref _isProviderIdEnabled, value);
            }
        }
        #endregion
    }
}
