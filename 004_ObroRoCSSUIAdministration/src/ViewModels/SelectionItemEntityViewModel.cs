using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CSS.UI.Administration.Resources;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    /// <summary>
    /// Wraps one pick-list entry for editing. Validation and deletion are supplied by the owner so
    /// that checks such as duplicate names can span the whole list.
    /// </summary>
    public class SelectionItemEntityViewModel : ItemsControlViewModelBase<ISelectionItemEntity>
    {
        #region fields

        /// <summary>
        /// The function used to validate the text of the item.
        /// </summary>
        private readonly Func<SelectionItemEntityViewModel, string> _validateItemText;

        /// <summary>
        /// The action used to delete the item.
        /// </summary>
        private readonly Action<SelectionItemEntityViewModel> _deleteItem;

        /// <summary>
        /// The text of the item edited by the user.
        /// </summary>
        private string _editedName;

        /// <summary>
        /// The <see cref="DelegateCommand"/> instance used to delete the selection item list value.
        /// </summary>
        private DelegateCommand _deleteSelectionItemListValueCommand;

        #endregion
        #region c'tor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItemEntityViewModel"/> class.
        /// </summary>
        /// <param name="dataEntryValue">The data entry value being wrapped.</param>
        /// <param name="displayName">The display name of a single entry in the pick list.</param>
        /// <param name="validateItemText">The validation action.</param>
        /// <param name="deleteItem">The action used to remove the item.</param>
        /// <param name="maxTextValueLength">The maximum number of characters a selection item value can have.</param>
        public SelectionItemEntityViewModel(ISelectionItemEntity dataEntryValue, string displayName, Func<SelectionItemEntityViewModel, string> validateItemText, 
            Action<SelectionItemEntityViewModel> deleteItem, int maxTextValueLength = 100) : base(dataEntryValue, displayName)
        {
            if (validateItemText == null) throw new ArgumentNullException("validateItemText");
            if (deleteItem == null) throw new ArgumentNullException("deleteItem");
            
            // Starts as valid so a new item counts as valid until binding first asks the indexer
            // for an EditedName error.
            IsValid = true;
            _validateItemText = validateItemText;
            _deleteItem = deleteItem;
            // Edits go to EditedName only. DisplayName keeps the original text, which
            // ValidationHelper uses as the result key.
            EditedName = displayName;
            MaxTextValueLength = maxTextValueLength;
        }

        #endregion
        #region properties

        public int MaxTextValueLength { get; private set; }
        public bool AllowChanges { get; set; }
        public string EditedName
        {
            get { return _editedName; }
            set
            {
                // stores the selection item value displayName typed in by the user
                _editedName = value;
                NotifyPropertyChanged("EditedName");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user supplied text is valid.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the command to remove an item.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                // Created once and reused. Deletion is offered only when the unit is removable and
                // changes are allowed.
                if (_deleteSelectionItemListValueCommand == null) _deleteSelectionItemListValueCommand = new DelegateCommand(() => _deleteItem(this), CanDeleteSelectionItemListValue);
                return _deleteSelectionItemListValueCommand;
            }
        }

        #endregion
        #region methods

        /// <summary>
        /// Check, if the selected selection item entity can be deleted.
        /// </summary>
        /// <returns>True, if the selected selection item entity can be deleted, else false.</returns>
        private bool CanDeleteSelectionItemListValue() => ItemsControlUnit.IsRemovable && AllowChanges;

        /// <summary>
        /// This property is invoked whenever logic runs the validation on the view model with the property getter.
        /// It runs the given validation logic for the EditedName, the only editable value in this view.
        /// </summary>
        /// <param name="columnName">The column to check</param>
        /// <returns>A text indicating an error, <see cref="String.Empty"/> if no error has been found.</returns>
        public override string this[string columnName]
        {
            get
            {
                // Only EditedName is validated. Any other column returns null, which binding
                // treats as no error.
                if (columnName == "EditedName")
                {
                    // the given edited name cannot be null due to binding-functionality
                    var validationResult = _validateItemText(this);
                    // IsValid is set as a side effect here. It reflects the last time binding
                    // queried EditedName, not necessarily the current text.
                    IsValid = string.IsNullOrEmpty(validationResult);
                    return validationResult;
                }
                return null;
            }
        }

        /// <summary>
        /// Raises the events needed when something externally changes 
        /// <see cref="ItemsControlViewModelBase{T}.DisplayName"/>.
        /// </summary>
        internal void NotifyEditedNameChanged()
        {
            // Raising EditedName makes bindings re-read it and re-run the indexer validation, so
            // error state refreshes after outside changes.
            NotifyPropertyChanged("EditedName");
        }

        /// <summary>
        /// Returns the item's DisplayName paired with an error message, or String.Empty when valid.
        /// The empty check runs before the duplicate check.
        /// </summary>
        internal static KeyValuePair<string, string> ValidationHelper(ObservableCollection<SelectionItemEntityViewModel> selectionItemEntities, 
                                                                                   SelectionItemEntityViewModel checkedSelectionItemEntity)
        {
            var selectionItemEntityName = GetCheckedSelectionItemEntityName(checkedSelectionItemEntity);

            // may be checked several times by the data binding framework, so the string has to be trimmed first
            var selectionItemText = checkedSelectionItemEntity.EditedName.Trim();

            if (String.IsNullOrEmpty(selectionItemText))
                    return new KeyValuePair<string, string>(selectionItemEntityName, LocalizableStrings.EmptySelectionItem);

            // Compares trimmed text with ordinal, case-sensitive equality and skips the checked
            // item itself. " Nurse " and "Nurse" are duplicates; "nurse" and "Nurse" are not.
            if (selectionItemEntities.Any(x => x != checkedSelectionItemEntity && x.EditedName.Trim() == selectionItemText))
                    return new KeyValuePair<string, string>(selectionItemEntityName, LocalizableStrings.EqualSelectionItems);


            return new KeyValuePair<string, string>(selectionItemEntityName, String.Empty);
        }

        internal static string GetCheckedSelectionItemEntityName(SelectionItemEntityViewModel checkedSelectionItemEntity)
        {
            return checkedSelectionItemEntity.DisplayName;
        }

        #endregion
    }
}
