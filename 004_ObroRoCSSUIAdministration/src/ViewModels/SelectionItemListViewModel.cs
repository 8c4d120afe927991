/*
 * Presents an entity selection list as editable item view models, lets the user add, rename and
 * delete items, and keeps the entity list in step. Items start sorted by Text, and each one
 * receives this class's ValidateItemText and DeleteItem as callbacks. DefaultValueItems puts a
 * fixed "none" entry in front of a live container over Items, so default-value pickers follow
 * additions and removals. Deleting raises ItemDeleting before anything is removed, and adding
 * first commits pending renames.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.CSS.UI.Administration.ViewModels.Events;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class SelectionItemListViewModel : ViewModelBase
    {
        #region Members
        private readonly ISelectionItemList _selectionItemList;
        /// <summary>
        /// Starts empty rather than null, because CanAddSelectionItemEntity calls Trim on this
        /// text.
        /// </summary>
        private string _newItemText = string.Empty;
        private DelegateCommand _createItemCommand;
        #endregion

        #region Constructor

        public SelectionItemListViewModel(ISelectionItemList selectionItemList, int maxTextValueLength, bool allowChanges)
        {
            if (selectionItemList == null)
            {
                throw new ArgumentNullException("selectionItemList");
            }
            _selectionItemList = selectionItemList;
            MaxTextValueLength = maxTextValueLength;
            AllowChanges = allowChanges;

            Items = new ObservableCollection<SelectionItemEntityViewModel>(
                _selectionItemList.
                    OrderBy(x => x.Text).Select(InitializeNewSelectionItemViewModel));

            // Index 0 is always the "none" entry, which DataEntryFieldViewModel falls back to. Its
            // validator returns null, its delete callback throws InvalidOperationException, and
            // its maximum text length is 100.
            DefaultValueItems = new CompositeCollection
           {
               new SelectionItemEntityViewModel(null, LocalizableStrings.NoneSelectedDefaultFieldValue, x => null, x => { throw new InvalidOperationException();}, 100),
               new CollectionContainer { Collection = Items }
           };
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when an item is going to be deleted
        /// </summary>
        public event EventHandler<SelectionItemDeletingEventArgs> ItemDeleting;
        private void InvokeItemDeleting(SelectionItemEntityViewModel item)
        {
            // The handler is copied to a local first, so the null check and the call use the same
            // delegate.
            var handler = ItemDeleting;
            if (handler != null)
            {
                handler(this, new SelectionItemDeletingEventArgs(item));
            }
        }

        #endregion

        #region Properties
        public ISelectionItemList SelectionItemList
        {
            get
            {
                return _selectionItemList;
            }
        }

        /// <summary>
        /// Gets whether is allowed to modify the underlying data or not.
        /// </summary>
        public bool AllowChanges { get; protected set; }
        public int MaxTextValueLength { get; private set; }


        public ObservableCollection<SelectionItemEntityViewModel> Items { get; private set; }
        public CompositeCollection DefaultValueItems { get; private set; }

        public string NewItemText
        {
            get
            {
                return _newItemText;
            }
            set
            {
                ChangeRefProperty("NewItemText", ref _newItemText, value);
            }
        }

        public ICommand CreateItemCommand
        {
            get
            {
                return _createItemCommand ?? (_createItemCommand = new DelegateCommand(CreateItem, CanCreateItem));
            }
        }

        private void CreateItem()
        {
            // Pending renames are written to the entities before the new entity is created. The
            // new item is appended at the end rather than inserted in sorted order.
            SelectionItemCollectionHelper.SaveFieldValuesRecords(this);

            Items.Add(InitializeNewSelectionItemViewModel(_selectionItemList.CreateNew(NewItemText)));
            NewItemText = string.Empty;
        }

        private bool CanCreateItem()
        {
            return AllowChanges && SelectionItemCollectionHelper.CanAddSelectionItemEntity(this.Items, this.NewItemText, AllowChanges);
        }

        #endregion

        public bool IsValid()
        {
            // True for an empty list, since All has nothing to reject.
            return Items.All(x => x.IsValid);
        }

        #region Member

        /// <summary>
        /// This locker is used when <see cref="ValidateItemText"/> operation is called to avoid reenterance.
        /// By its nature it must throw exception when it is locked twice. This is to be able to provide indication the reenterance of the same code fragment happens.
        /// </summary>
        private readonly LockCounter _validationReentrancyLocker = new LockCounter();

        #endregion

        #region Private methods

        private SelectionItemEntityViewModel InitializeNewSelectionItemViewModel(ISelectionItemEntity item)
        {
            // Each view model starts with the entity's Text as its name and shares this list's
            // MaxTextValueLength and AllowChanges.
            return new SelectionItemEntityViewModel(item, item.Text, ValidateItemText, DeleteItem, MaxTextValueLength)
            {
                AllowChanges = AllowChanges
            };
        }
        /// <summary>
        /// Only the outermost call, made while the locker is free, notifies every item so their
        /// errors are evaluated again. Any nested call raised by those notifications finds the
        /// locker held and only computes its own result from ValidationHelper.
        /// </summary>
        private string ValidateItemText(SelectionItemEntityViewModel itemVm)
        {
            // if this function is called from a notification of property changed of one of the collection items,
            // it must call NotifyEditedNameChanged on the other items to clear up the the validation error.
            if (!_validationReentrancyLocker.IsLocked)
            {
                using (_validationReentrancyLocker.Lock())
                {
                    foreach (var item in Items)
                    {
                        item.NotifyEditedNameChanged();
                    }
                }
            }
            return SelectionItemEntityViewModel.ValidationHelper(Items, itemVm).Value;
        }

        private void DeleteItem(SelectionItemEntityViewModel itemVm)
        {
            // Listeners run while the item is still in Items. The entity is then looked up by the
            // view model's ItemsControlUnit Text and deleted only if it is found.
            InvokeItemDeleting(itemVm);

            Items.Remove(itemVm);

            var selectedSelectionItemEntity = _selectionItemList.ByText(itemVm.ItemsControlUnit.Text);
            if (selectedSelectionItemEntity != null)
            {
                _selectionItemList.Delete(selectedSelectionItemEntity);
            }
        }
        #endregion
    }
}
