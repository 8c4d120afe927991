/*
 * Edits the list of user annotation texts kept as selection items in a database repository
 * session. Rows are loaded sorted by text, and each row is given callbacks back into this class
 * for validation and deletion. Renames stay in the rows until IntermediateSave copies them onto
 * the entities, which happens before an add and on save. SaveChanges and CancelChanges then
 * synchronize the selection item list with the session, accepting or rejecting its changes.
 */
namespace ObroRo.CSS.UI.Administration.ViewModels {
    using ObroRo.CodeStatDataAccess.Abstract;
    using ObroRo.CodeStatDataModel;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
    using Common.Presentation.MVVMCore;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Resources;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

    public class UserAnnotationsViewModel : PageViewModel {
        /// <summary>
        /// Passed to every row as its length limit; the rows use it, and this class does not check
        /// length itself.
        /// </summary>
        private const int MaxAnnotationLength = 100;
        private string _userAnnotationToAdd = string.Empty;
        private SelectionItemEntityViewModel _currentUserAnnotationToNotify;
        private List<SelectionItemEntityViewModel> _userAnnotationsToNotify;
        private IDatabaseRepositorySession _dbRepositorySession;
        private DelegateCommand _addUserAnnotationCommand;

        public UserAnnotationsViewModel(IDatabaseRepositorySession dbRepositorySession, bool allowChanges)
            : base(LocalizableStrings.UserAnnotationsCaption, allowChanges) {
            _dbRepositorySession = dbRepositorySession;

            var userAnnotationList = _dbRepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.UserAnnotation);
            UserAnnotationRecords = new ObservableCollection<SelectionItemEntityViewModel>();
            SelectionItemEntityViewModel userAnnotationEntityViewModel;
            // Rows are sorted by entity text once here; later additions are placed in order by
            // AddUserAnnotationAndSort using EditedName.
            foreach (var userAnnotationEntity in userAnnotationList.OrderBy(x => x.Text)) {
                userAnnotationEntityViewModel = new SelectionItemEntityViewModel(userAnnotationEntity, userAnnotationEntity.Text, CheckUserAnnotationEntity, DeleteUserAnnotationEntity, MaxAnnotationLength) {
                    AllowChanges = AllowChanges
                };
                UserAnnotationRecords.Add(userAnnotationEntityViewModel);
            }
        }

        public ObservableCollection<SelectionItemEntityViewModel> UserAnnotationRecords { get; set; }

        #region AddNewUserAnnotation

        public ICommand AddUserAnnotationCommand {
            get { return _addUserAnnotationCommand ?? (_addUserAnnotationCommand = new DelegateCommand(AddUserAnnotation, CanAddUserAnnotation)); }
        }

        private void AddUserAnnotation() {
            // Pending renames are written to the entities first, so every row's DisplayName again
            // matches its entity text before the list is changed.
            IntermediateSave();
            var selectionItemEntity = _dbRepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.UserAnnotation).CreateNew(UserAnnotationToAdd);
            var selectionItemEntityViewModel = new SelectionItemEntityViewModel(selectionItemEntity, selectionItemEntity.Text, CheckUserAnnotationEntity, DeleteUserAnnotationEntity, MaxAnnotationLength) {
                AllowChanges = AllowChanges
            };
            AddUserAnnotationAndSort(selectionItemEntityViewModel);
            UserAnnotationToAdd = string.Empty;
        }

        /// <summary>
        /// Appends the row, then rewrites every position in sorted order. OrderBy buffers the whole
        /// sequence before it yields anything, so assigning by index inside the loop does not
        /// disturb the enumeration. For example, rows b, d plus a new c become b, d, c and are then
        /// rewritten as b, c, d.
        /// </summary>
        private void AddUserAnnotationAndSort(SelectionItemEntityViewModel newUserAnnotationEntity) {
            var count = 0;
            UserAnnotationRecords.Add(newUserAnnotationEntity);
            foreach (var x in UserAnnotationRecords.OrderBy(x => x.EditedName)) {
                UserAnnotationRecords[count] = x;
                count++;
            }
        }

        private bool CanAddUserAnnotation() {
            return SelectionItemCollectionHelper.CanAddSelectionItemEntity(UserAnnotationRecords, UserAnnotationToAdd, AllowChanges);
        }

        public string UserAnnotationToAdd {
            get { return _userAnnotationToAdd; }
            set { ChangeRefProperty("UserAnnotationToAdd", ref _userAnnotationToAdd, value); }
        }

        #endregion AddNewUserAnnotation

        #region DataValidation

        public override string this[string columnName] {
            get {
                if (columnName == "EditedName") {
                    var checkResult = SelectionItemEntityViewModel.ValidationHelper(UserAnnotationRecords, _currentUserAnnotationToNotify);
                    if (!string.IsNullOrEmpty(checkResult.Value)) {
                        return ValidationFailed(checkResult.Key, checkResult.Value);
                    }
                    return ValidationSucceeded(checkResult.Key);
                }
                return ValidationSucceeded(columnName);
            }
        }

        private string CheckUserAnnotationEntity(SelectionItemEntityViewModel userAnnotationEntityViewModel) {
            // The list acts as a guard against re-entry: while it is non-null, a nested call skips
            // the refresh loop. Every row is asked to re-announce EditedName once, and the list is
            // cleared afterwards.
            if (_userAnnotationsToNotify == null) {
                _userAnnotationsToNotify = UserAnnotationRecords.ToList();
                foreach (var item in _userAnnotationsToNotify) {
                    item.NotifyEditedNameChanged();
                }
                _userAnnotationsToNotify = null;
            }
            _currentUserAnnotationToNotify = userAnnotationEntityViewModel;
            // Stores the row being checked so the indexer can validate that row against the
            // others.
            return this["EditedName"];
        }

        #endregion DataValidation

        #region DeleteItem

        private void DeleteUserAnnotationEntity(SelectionItemEntityViewModel userAnnotationEntityViewModel) {
            UserAnnotationRecords.Remove(userAnnotationEntityViewModel);
            // The entity is looked up by DisplayName, the last text written to it, not by any
            // unsaved EditedName.
            var selectionItemEntity = _dbRepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.UserAnnotation).ByText(userAnnotationEntityViewModel.DisplayName);
            _dbRepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.UserAnnotation).Delete(selectionItemEntity);
            // Clears any validation error stored under this row's key, so a deleted row cannot
            // keep the page invalid.
            ValidationSucceeded(SelectionItemEntityViewModel.GetCheckedSelectionItemEntityName(userAnnotationEntityViewModel));
        }

        #endregion DeleteItem

        #region OKCancel

        public override bool CanOk() {
            // OK is also blocked while two rows hold the same name, as judged by
            // SelectionItemCollectionHelper.
            return base.CanOk() && !SelectionItemCollectionHelper.DoesSelectionItemCollectionContainDuplicate(UserAnnotationRecords);
        }

        public override bool CanApplyChanges() {
            // True when any row has a rename not yet written by IntermediateSave.
            return UserAnnotationRecords.Any(userAnnotationEntityViewModel => userAnnotationEntityViewModel.DisplayName != userAnnotationEntityViewModel.EditedName);
        }

        public override void SaveChanges() {
            IntermediateSave();
            // Renames must be pushed onto the entities before the list is synchronized, or they
            // would not be part of what is saved.
            _dbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.UserAnnotation, SynchronizationOptions.Default);
        }

        private void IntermediateSave() {
            foreach (var userAnnotationEntityViewModel in UserAnnotationRecords) {
                if (userAnnotationEntityViewModel.DisplayName != userAnnotationEntityViewModel.EditedName) {
                    // The entity is found by its current text before SetText changes it.
                    // DisplayName is then updated so later lookups by DisplayName find the renamed
                    // entity.
                    var selectionItemEntity = _dbRepositorySession.ConfigurationAccessor.GetSelectionItemList(SelectionItemCategory.UserAnnotation).ByText(userAnnotationEntityViewModel.DisplayName);
                    selectionItemEntity.SetText(userAnnotationEntityViewModel.EditedName);
                    userAnnotationEntityViewModel.DisplayName = userAnnotationEntityViewModel.EditedName;
                }
            }
        }

        public override void CancelChanges() {
            // Rejects the session's changes to the list; the rows in UserAnnotationRecords are
            // left as they are.
            _dbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.UserAnnotation, SynchronizationOptions.RejectChanges);
        }

        #endregion OKCancel
    }
}
