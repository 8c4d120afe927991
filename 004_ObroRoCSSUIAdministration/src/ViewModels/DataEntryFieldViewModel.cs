/*
 * Edits one field definition on an administration page. A predefined field gets a default chosen
 * from a shared selection list, and a custom field gets a data type and a typed default value. The
 * constructor wires the list's ItemDeleting event and resolves the initial default. Most setters
 * write straight through to the field entity, while the default selection is pushed both on change
 * and again in SaveChanges. Data-type changes are confirmed through a dialog posted to the
 * dispatcher, and the string indexer validates the custom default with a message chosen per data
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.CSS.UI.Administration.ViewModels.Events;
using System.Windows.Threading;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class DataEntryFieldViewModel : PageViewModel
    {
        #region Member

        private bool _isCustomFieldVisible;
        private string _label;
        /// <summary>
        /// Set only when the field is a custom field and stays null for predefined fields, which is
        /// what CustomFieldDefaultValue checks before touching it.
        /// </summary>
        private readonly ICustomFieldDefinitionEntity _customFieldDefinition;
        private OptionViewModel<CustomFieldDataType> _selectedCustomFieldDataType;
        /// <summary>
        /// For predefined fields this is either the "none" entry at index 0 of
        /// SelectionItemList.DefaultValueItems or one of the list's items.
        /// </summary>
        private SelectionItemEntityViewModel _selectedDefaultFieldValue;

        #endregion

        /// <summary>
        /// selectionItemList may be null only for fields that are not predefined; a predefined
        /// field without one throws ArgumentNullException.
        /// </summary>
        public DataEntryFieldViewModel(IFieldDefinitionEntity dataEntryField, SelectionItemListViewModel selectionItemList, int maxTextValueLength, bool allowChanges) : base(string.Empty, allowChanges)
        {
            MaxTextValueLength = maxTextValueLength;
            // The five options are offered in this fixed order, and further down the custom
            // field's current type is matched against them by value.
            CustomFieldDataTypes = new List<OptionViewModel<CustomFieldDataType>>
            {
                new OptionViewModel<CustomFieldDataType>(LocalizableStrings.DateTimeCustomField, CustomFieldDataType.DateTime),
                new OptionViewModel<CustomFieldDataType>(LocalizableStrings.DecimalNumberCustomField, CustomFieldDataType.DecimalNumber),
                new OptionViewModel<CustomFieldDataType>(LocalizableStrings.IntegerNumberCustomField, CustomFieldDataType.IntegerNumber),
                new OptionViewModel<CustomFieldDataType>(LocalizableStrings.TextCustomField, CustomFieldDataType.Text),
                new OptionViewModel<CustomFieldDataType>(LocalizableStrings.YesNoCustomField, CustomFieldDataType.YesNo)
            };

            DataEntryField = dataEntryField;
            if (DataEntryField is IPredefinedFieldDefinitionEntity)
            {
                if (selectionItemList == null)
                {
                    throw new ArgumentNullException("selectionItemList");
                }

                // Must be assigned before InitSelectedDefaultFieldValue runs, because that method
                // reads SelectionItemList for predefined fields.
                SelectionItemList = selectionItemList;
                SelectionItemList.ItemDeleting += SelectionItemList_OnItemDeleting;
            }

            // Going through the SelectedDefaultFieldValue setter also writes the resolved default
            // back to the entity via UpdatePredefinedFieldDefault.
            InitSelectedDefaultFieldValue();
            // Sets the backing field directly, so no change notification is raised during
            // construction.
            _label = DataEntryField.Label;

            if (DataEntryField is ICustomFieldDefinitionEntity)
            {
                _customFieldDefinition = (ICustomFieldDefinitionEntity)DataEntryField;
                // Stays null if the entity's DataType matches none of the five options.
                _selectedCustomFieldDataType = CustomFieldDataTypes.FirstOrDefault(x => _customFieldDefinition.DataType.Equals(x.Value));
            }
        }

        /// <summary>
        /// Raised by SelectionItemListViewModel before the item leaves Items, so a default that
        /// points at the item being deleted is moved to the "none" entry at index 0 while the list
        /// is still intact.
        /// </summary>
        private void SelectionItemList_OnItemDeleting(object sender, SelectionItemDeletingEventArgs e)
        {
            if (SelectedDefaultFieldValue == e.Item)
            {
                SelectedDefaultFieldValue = (SelectionItemEntityViewModel)SelectionItemList.DefaultValueItems[0];
            }
        }

        #region Properties
        public int MaxTextValueLength { get; private set; }
        /// <summary>
        /// Set to the field's FieldId once a data-type change is confirmed in the dialog.
        /// </summary>
        public DataEntryField ChangedDataEntryField { get; set; }

        public IFieldDefinitionEntity DataEntryField { get; set; }

        public bool IsShowFieldCheckBoxEnabled
        {
            get
            {
                return AllowChanges && DataEntryField.CanHideField;
            }
        }

        public bool IsLabelEnabled
        {
            get
            {
                return AllowChanges && DataEntryField.CanEditLabel;
            }
        }
        
        public bool IsCustomFieldVisible
        {
            get { return _isCustomFieldVisible; }
            set
            {
                ChangeValueProperty("IsCustomFieldVisible", ref _isCustomFieldVisible, value);
            }
        }
        
        public bool IsFieldShown
        {
            // Reports the inverse of the entity's IsHidden flag; the setter writes to the entity
            // directly and keeps no backing field.
            get { return !DataEntryField.IsHidden; }
            set
            {
                DataEntryField.IsHidden = !value;
                NotifyPropertyChanged("IsFieldShown");
            }
        }

        public string Label
        {
            get { return _label; }
            set
            {
                // The entity is updated unconditionally, and ChangeRefProperty then takes care of
                // the backing field and the notification.
                DataEntryField.Label = value;
                ChangeRefProperty("Label", ref _label, value);
            }
        }

        public List<OptionViewModel<CustomFieldDataType>> CustomFieldDataTypes { get; private set; }

        public OptionViewModel<CustomFieldDataType> SelectedCustomFieldDataType
        {
            // Returns null for non-custom fields, so the type selector shows no choice.
            get
            {
                if (DataEntryField is ICustomFieldDefinitionEntity)
                {
                    return _selectedCustomFieldDataType;
                }
                return null;
            }
            
            set
            {
                if (value != null && DataEntryField is ICustomFieldDefinitionEntity)
                {
                    // The backing field takes the new value at once, so the selector shows it
                    // while confirmation is pending.
                    if (value != _selectedCustomFieldDataType)
                    {
                        var origValue = _selectedCustomFieldDataType;
                        _selectedCustomFieldDataType = value;
                        var customFieldDefinitionEntity = DataEntryField as ICustomFieldDefinitionEntity;
                        // Choosing the type the entity already has, for example after a cancelled
                        // change, only updates the selection and shows no dialog.
                        if (customFieldDefinitionEntity.DataType != value.Value)
                        {
                            // The dialog and any revert are posted with BeginInvoke, so they run
                            // after this setter has returned to the binding rather than inside it.
                            var dispatcher = Dispatcher.CurrentDispatcher;
                            dispatcher.BeginInvoke((Action) (() =>
                            {
                                var dialogResult = OnRequestDisplay(LocalizableStrings.ChangeFieldDataTypeText,
                                    MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);

                                if (dialogResult == MessageBoxResult.OK)
                                {
                                    // On OK the field is recorded in ChangedDataEntryField and the
                                    // entity's DataType is committed.
                                    ChangedDataEntryField = DataEntryField.FieldId;
                                    customFieldDefinitionEntity.DataType = value.Value;
                                    NotifyPropertyChanged("SelectedCustomFieldDataType");
                                    NotifyPropertyChanged("CustomFieldDefaultValue"); // because of value validation indicator
                                }
                                else
                                {
                                    // On cancel the previous option is restored and notified
                                    // again, so the bound selector switches back.
                                    _selectedCustomFieldDataType = origValue;
                                    NotifyPropertyChanged("SelectedCustomFieldDataType");
                                }
                            }));
                        }
                    }
                }
            }
        }

        public string CustomFieldDefaultValue
        {
            // Returns empty for predefined fields; the setter ignores them and writes and notifies
            // only when the value actually differs.
            get
            {
                if (_customFieldDefinition == null)
                {
                    return string.Empty;
                }

                return _customFieldDefinition.DefaultValue;
            }

            set
            {
                if (_customFieldDefinition != null && _customFieldDefinition.DefaultValue != value)
                {
                    _customFieldDefinition.DefaultValue = value;
                    NotifyPropertyChanged("CustomFieldDefaultValue");
                }
            }
        }

        public SelectionItemEntityViewModel SelectedDefaultFieldValue
        {
            get
            {
                return _selectedDefaultFieldValue;
            }
            // Null values and non-predefined fields are ignored. Every accepted value, even an
            // unchanged one, is pushed to the entity and notified.
            set
            {
                if (value != null && DataEntryField is IPredefinedFieldDefinitionEntity)
                {
                    _selectedDefaultFieldValue = value;
                    UpdatePredefinedFieldDefault();
                    NotifyPropertyChanged("SelectedDefaultFieldValue");
                }
            }
        }

        public SelectionItemListViewModel SelectionItemList { get; private set; }

        public override string this[string columnName]
        {
            // Only CustomFieldDefaultValue is checked, and only while IsCustomFieldVisible; every
            // other column succeeds. For example, an IntegerNumber field with default "abc" fails
            // the validator and gets the integer message filled with the validator's example,
            // while a failing Text field gets the generic message.
            get
            {
                if (columnName == "CustomFieldDefaultValue" && IsCustomFieldVisible)
                {
                    if (_customFieldDefinition.ValueValidator.ValidateValue(_customFieldDefinition.DefaultValue))
                    {
                        return ValidationSucceeded(columnName);
                    }
                    
                    var validValueExample = _customFieldDefinition.ValueValidator.GetValidValueExample();
                    switch(_customFieldDefinition.DataType)
                    {
                        case CustomFieldDataType.DateTime:
                            return ValidationFailed(columnName, ObroRo.Common.Presentation.Resources.LocalizableStrings.InvalidDataExpectingDateDataTypeFormatString, validValueExample);
                        case CustomFieldDataType.DecimalNumber:
                            return ValidationFailed(columnName, ObroRo.Common.Presentation.Resources.LocalizableStrings.InvalidDataExpectingDoubleDataTypeFormatString, validValueExample);
                        case CustomFieldDataType.IntegerNumber:
                            return ValidationFailed(columnName, ObroRo.Common.Presentation.Resources.LocalizableStrings.InvalidDataExpectingIntDataTypeFormatString, validValueExample);
                        case CustomFieldDataType.YesNo:
                            return ValidationFailed(columnName, ObroRo.Common.Presentation.Resources.LocalizableStrings.InvalidDataExpectingYesNoDataTypeFormatString, validValueExample);
                        default:
                            return ValidationFailed(columnName, ObroRo.Common.Presentation.Resources.LocalizableStrings.InvalidCustomFieldValueFormatString, validValueExample);
                    }
                }
                return ValidationSucceeded(columnName);
            }
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Falls back to the "none" entry at index 0 when the entity has no default. Otherwise it
        /// picks the item whose DisplayName equals the default item's Text, and First throws
        /// InvalidOperationException if no item matches.
        /// </summary>
        private void InitSelectedDefaultFieldValue()
        {
            if (DataEntryField is IPredefinedFieldDefinitionEntity)
            {
                var predefinedFieldDefinitionEntityBase = (IPredefinedFieldDefinitionEntity)DataEntryField;
                var selectedSelectionItemEntity = predefinedFieldDefinitionEntityBase.GetDefaultSelectionItem();
                if(selectedSelectionItemEntity == null)
                {
                    SelectedDefaultFieldValue = (SelectionItemEntityViewModel)SelectionItemList.DefaultValueItems[0];
                    return;
                }
                SelectedDefaultFieldValue = GetCollectionContainer().Collection.Cast<SelectionItemEntityViewModel>().First(x => selectedSelectionItemEntity.Text == x.DisplayName);
            }
        }

        /// <summary>
        /// Returns the container that wraps Items inside DefaultValueItems, which skips the "none"
        /// entry in front of it.
        /// </summary>
        private System.Windows.Data.CollectionContainer GetCollectionContainer()
        {
            return SelectionItemList.DefaultValueItems.OfType<System.Windows.Data.CollectionContainer>().FirstOrDefault();
        }

        #endregion
        #region SaveChanges
        /// <summary>
        /// Check if every <see cref="SelectionItemEntityViewModel"/> contained in the <see cref="SelectionItemListViewModel"/> of the <see cref="DataEntryFieldViewModel"/> is valid and that no duplicate items exists in the list.
        /// </summary>
        public override bool CanOk()
        {
            // Without a selection list only the base check applies. An empty list passes, because
            // All accepts it and no duplicate pairs can form.
            return base.CanOk()
                   && (SelectionItemList == null || (SelectionItemList.IsValid() && !SelectionItemCollectionHelper.DoesSelectionItemCollectionContainDuplicate(SelectionItemList.Items)));
        }

        public override bool CanApplyChanges()
        {
            // True only for predefined fields that pass CanOk and have at least one item whose
            // EditedName differs from its DisplayName, which means a rename is pending.
            if (DataEntryField is IPredefinedFieldDefinitionEntity)
            {
                if (CanOk())
                {
                    return SelectionItemList.Items.Any(x => x.DisplayName != x.EditedName);
                    
                }
                return false;
            }
            return false;
        }

        public override void SaveChanges()
        {
            // Pushes the selected default to the entity before the base save runs.
            UpdatePredefinedFieldDefault();
            base.SaveChanges();
        }

        private void UpdatePredefinedFieldDefault()
        {
            // A selected item whose ItemsControlUnit is null clears the entity's default by
            // passing null; otherwise that unit's Text names the default.
            if (_selectedDefaultFieldValue != null && DataEntryField is IPredefinedFieldDefinitionEntity)
            {
                var fieldDefinitionEntityBase = (IPredefinedFieldDefinitionEntity)DataEntryField;
                var selectedItem = _selectedDefaultFieldValue.ItemsControlUnit;
                fieldDefinitionEntityBase.SetDefaultSelectionItem(selectedItem == null ? null : selectedItem.Text);
            }
        }
        #endregion
    }
}
