/*
 * Builds an administration page that lists data entry field definitions sorted by display name.
 * Each field gets a settings view model, stored in a dictionary keyed by field id. Predefined
 * fields in the same selection item category share one selection item list view model, which is
 * built once per category. Selecting a field swaps in its settings and sets whether the custom
 * field part is visible. The Ok and apply checks ask only the selected field's settings, while
 * saving covers every field. InitDataEntryFieldsRecords must run before anything reads
 * DataEntryFieldSettings, or CanOk and CanApplyChanges dereference null.
 */
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CSS.ToolBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public abstract class DataEntryFieldsBase : PageViewModel
    {
        private DataEntryFieldViewModel _dataEntryFieldSettings;

        private OptionViewModel<IFieldDefinitionEntity> _selectedDataEntryField;

        public abstract ObservableCollection<OptionViewModel<IFieldDefinitionEntity>> DataEntryFieldsRecords { get; protected set; }

        protected DataEntryFieldsBase(IDatabaseRepositorySession dbRepositorySession, string caption, bool allowChanges)
            : base(caption, allowChanges)
        {
            DbRepositorySession = dbRepositorySession;
            DataEntryFieldViewModelDictionary = new Dictionary<DataEntryField, DataEntryFieldViewModel>();
        }

        protected void InitDataEntryFieldsRecords(IEnumerable<OptionViewModel<IFieldDefinitionEntity>> fields)
        {
            // The first entry of this sorted order becomes the initial selection at the end of
            // this method.
            DataEntryFieldsRecords = new ObservableCollection<OptionViewModel<IFieldDefinitionEntity>>(fields.OrderBy(x => x.DisplayName));

            // Only predefined fields feed this dictionary, reduced to one entry per category so
            // ToDictionary never meets a duplicate key. The surviving entry's list and length
            // limit then serve every field of that category.
            var allPredefinedFieldsDictionary = EnumerableExtensions.DistinctBy(DataEntryFieldsRecords.Select(x => x.Value).OfType<IPredefinedFieldDefinitionEntity>().Select(x => new
            {
                Category = x.FieldId.GetSelectionItemCategory(),
                MaxLen = GetMaxTextValueLength(x.FieldId),
                List = x.GetSelectionItemList()
            }), x => x.Category)
            .ToDictionary(x => x.Category, x => new SelectionItemListViewModel(x.List, x.MaxLen, AllowChanges));

            foreach (var dataEntryFieldRecord in DataEntryFieldsRecords)
            {
                var selectionItemCategory = dataEntryFieldRecord.Value.FieldId.GetSelectionItemCategory();
                // Fields with category None get no list. For any other category, the lookup throws
                // if no predefined field supplied that category.
                var selectionItemListViewModel = selectionItemCategory == SelectionItemCategory.None ? null : allPredefinedFieldsDictionary[selectionItemCategory];

                // Add throws on a repeated FieldId, and also if this method runs a second time,
                // because the dictionary is never cleared here.
                DataEntryFieldViewModelDictionary.Add(dataEntryFieldRecord.Value.FieldId, new DataEntryFieldViewModel(dataEntryFieldRecord.Value, selectionItemListViewModel, GetMaxTextValueLength(dataEntryFieldRecord.Value.FieldId), AllowChanges));
            }

            // An empty input throws here, since index 0 does not exist.
            SelectedDataEntryField = DataEntryFieldsRecords[0];
        }

        /// <summary>
        /// Gives the longest text value a field may hold. For example, Anatomy gives 40, EnergyUnit
        /// gives 15, and any field not listed gives 25.
        /// </summary>
        private static int GetMaxTextValueLength(DataEntryField fieldId)
        {
            switch (fieldId)
            {
                case DataEntryField.AnnotationField1:
                case DataEntryField.AnnotationField2:
                case DataEntryField.AnnotationField3:
                case DataEntryField.EquipmentUse1:
                case DataEntryField.EquipmentUse2:
                case DataEntryField.EquipmentUse3:
                case DataEntryField.EquipmentUse4:
                case DataEntryField.EquipmentUse5:
                case DataEntryField.EquipmentUse6:
                    return 50;
                case DataEntryField.Anatomy:
                    return 40;
                case DataEntryField.ExitPoint:
                case DataEntryField.PaddleOrBarSize:
                case DataEntryField.PreparationType:
                case DataEntryField.LeadType:
                    return 30;
                case DataEntryField.Defibrillator:
                    return 20;
                case DataEntryField.EnergyUnit:
                    return 15;
                default:
                    return 25;
            }
        }

        protected IDatabaseRepositorySession DbRepositorySession { get; set; }
        protected Dictionary<DataEntryField, DataEntryFieldViewModel> DataEntryFieldViewModelDictionary { get; set; }

        public OptionViewModel<IFieldDefinitionEntity> SelectedDataEntryField
        {
            get
            {
                return _selectedDataEntryField;
            }
            set
            {
                // A null value, such as a list clearing its selection, is ignored, so the previous
                // selection and its settings stay in place.
                if (value != null)
                {
                    _selectedDataEntryField = value;
                    // Settings are switched before the visibility flag is set and before the
                    // change notice, so listeners see the new field's settings already configured.
                    DataEntryFieldSettings = DataEntryFieldViewModelDictionary[_selectedDataEntryField.Value.FieldId];
                    if (DataEntryFieldSettings.DataEntryField is ICustomFieldDefinitionEntity)
                    {
                        DataEntryFieldSettings.IsCustomFieldVisible = true;
                    }
                    else
                    {
                        DataEntryFieldSettings.IsCustomFieldVisible = false;
                    }
                    NotifyPropertyChanged("SelectedDataEntryField");
                }
            }
        }

        public DataEntryFieldViewModel DataEntryFieldSettings
        {
            get
            {
                return _dataEntryFieldSettings;
            }
            set
            {
                ChangeRefProperty("DataEntryFieldSettings", ref _dataEntryFieldSettings, value);
            }
        }

        public bool AreDataEntryFieldsEnabled { get; private set; }

        /// <summary>
        /// The result is cached in AreDataEntryFieldsEnabled, and the change notice is raised only
        /// when it flips. This override ignores the base class validation table.
        /// </summary>
        public override bool CanOk()
        {
            var canApplyChanges = DataEntryFieldSettings.CanOk();
            if (AreDataEntryFieldsEnabled != canApplyChanges)
            {
                AreDataEntryFieldsEnabled = canApplyChanges;
                NotifyPropertyChanged("AreDataEntryFieldsEnabled");
            }
            return AreDataEntryFieldsEnabled;
        }

        public override bool CanApplyChanges()
        {
            // Only the currently selected field's settings decide this, not the other entries.
            return DataEntryFieldSettings.CanApplyChanges();
        }

        /// <summary>
        /// Every entry is saved in the first pass before any changed marker is reset in the second.
        /// After this method, WasCustomFieldChanged returns false for every field.
        /// </summary>
        public override void SaveChanges()
        {
            foreach (var dataEntryFieldViewModel in DataEntryFieldViewModelDictionary)
            {
                SelectionItemCollectionHelper.SaveFieldValuesRecords(dataEntryFieldViewModel.Value);
                dataEntryFieldViewModel.Value.SaveChanges();
            }

            foreach (var dataEntryFieldViewModel in DataEntryFieldViewModelDictionary)
            {
                dataEntryFieldViewModel.Value.ChangedDataEntryField = DataEntryField.None;
            }
        }

        /// <summary>
        /// True when any entry's settings have recorded the given field as changed. The marker is
        /// reset to None by SaveChanges.
        /// </summary>
        protected bool WasCustomFieldChanged(DataEntryField dataEntryField)
        {
            return DataEntryFieldViewModelDictionary.Any(dataEntryFieldViewModel => dataEntryFieldViewModel.Value.ChangedDataEntryField == dataEntryField);
        }
    }
}
