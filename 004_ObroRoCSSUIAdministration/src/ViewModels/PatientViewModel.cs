/*
 * Builds the patient page of the data entry field settings and writes or rolls back its edits. The
 * constructor pairs a localized caption, a field definition read through the configuration
 * accessor, and the field's enum name for each of nine patient fields, then hands the list to the
 * base initializer. SaveChanges clears stored values of any changed custom field first, then lets
 * the base save, and then synchronizes the six selection item lists tied to the predefined fields.
 * CancelChanges runs the same six synchronizations with the reject option instead.
 */
namespace ObroRo.CSS.UI.Administration.ViewModels
{
    using System.Collections.Generic;
    
    using ObroRo.CodeStatDataAccess.Abstract;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
    using ObroRo.Common.Presentation.Core;
    using ObroRo.CSS.UI.Administration.Resources;

    /// <summary>
    /// The PatientViewModel wraps the data needed by the view for Patient data
    /// </summary>
    public sealed class PatientViewModel : DataEntryFieldsBase
    {
        /// <summary>
        /// The one and only constructor initializes its internal list of DataEntryFieldsRecords
        /// </summary>
        /// <param name="dbRepositorySession">An open repository to a database.</param>
        /// <param name="allowChanges">A flag specifying if the view should allow changes to the records.</param>
        public PatientViewModel(IDatabaseRepositorySession dbRepositorySession, bool allowChanges)
            :
                base(dbRepositorySession, LocalizableStrings.PatientCaption, allowChanges)
        {
            // Nine entries, ordered alphabetically by enum name. Six predefined fields get their
            // definition from GetPredefinedFieldDefinition and the three custom fields from
            // GetCustomFieldDefinition. The third argument is the enum name as text, so City
            // yields the string "City".
            List<OptionViewModel<IFieldDefinitionEntity>> optionViewModelRecords =
                new List<OptionViewModel<IFieldDefinitionEntity>>
                {
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.CityFieldCaption,
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(
                            DataEntryField.City),
                        DataEntryField.City.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.CountryFieldCaption,
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(
                        DataEntryField.Country),
                        DataEntryField.Country.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.CountyOrRegionFieldCaption,
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(
                        DataEntryField.CountyOrRegion),
                        DataEntryField.CountyOrRegion.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.CustomPatientField1Caption,
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(
                        DataEntryField.CustomPatientField1),
                        DataEntryField.CustomPatientField1.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.CustomPatientField2Caption,
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(
                        DataEntryField.CustomPatientField2),
                        DataEntryField.CustomPatientField2.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.CustomPatientField3Caption,
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(
                        DataEntryField.CustomPatientField3),
                        DataEntryField.CustomPatientField3.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.PostalCodeFieldCaption,
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(
                        DataEntryField.PostalCode),
                        DataEntryField.PostalCode.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.RaceFieldCaption,
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(
                        DataEntryField.Race),
                        DataEntryField.Race.ToString()), 
                    new OptionViewModel<IFieldDefinitionEntity>(
                        LocalizableStrings.StateOrProvinceFieldCaption,
                        DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(
                        DataEntryField.StateOrProvince),
                        DataEntryField.StateOrProvince.ToString()), 
                };

            // The base initializer receives the full list. The records are built only in this
            // constructor, so adding a patient field means adding an entry to the list above and,
            // if it has a selection list, to both synchronization blocks below.
            InitDataEntryFieldsRecords(optionViewModelRecords);
        }

        /// <summary>
        /// DataEntryFieldsRecords is the list of OptionViewModel records for all of the Patient fields.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<OptionViewModel<ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.IFieldDefinitionEntity>> DataEntryFieldsRecords { get; protected set; }
 
        /// <summary>
        /// Write all changes.
        /// </summary>
        public override void SaveChanges()
        {
            // Patient fields 
            if (WasCustomFieldChanged(DataEntryField.CustomPatientField1))
            {
                // Runs only when the base reports custom field 1 as changed. The clearing happens
                // before base.SaveChanges.
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomPatientField1);
            }

            // Each custom field is checked on its own, so one save may clear none, one, two or all
            // three fields.
            if (WasCustomFieldChanged(DataEntryField.CustomPatientField2))
            {
                // Clears only the values of custom field 2. Fields 1 and 3 are handled by their
                // own checks.
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomPatientField2);
            }

            // Same check as above, for the last of the three custom patient fields.
            if (WasCustomFieldChanged(DataEntryField.CustomPatientField3))
            {
                // Clears the values of custom field 3 when it was reported as changed.
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomPatientField3);
            }
            
            // The base save sits between the clearing and the list synchronization. Every custom
            // field clear is issued before it, and every SynchronizeSelectionItemList call follows
            // it.
            base.SaveChanges();

            // Make the Patient lists consistent.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.City, 
                    CodeStatDataModel.SynchronizationOptions.Default);

            // Each predefined category is synchronized with the Default option after the save.
            // This one covers the country list.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.Country, 
                    CodeStatDataModel.SynchronizationOptions.Default);

            // Covers the county or region list. The custom fields have no selection item category
            // and are never synchronized here.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.CountyOrRegion, 
                    CodeStatDataModel.SynchronizationOptions.Default);

            // Covers the postal code list with the same Default option.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.PostalCode,
                    CodeStatDataModel.SynchronizationOptions.Default);

            // Covers the race list with the same Default option.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.Race, 
                    CodeStatDataModel.SynchronizationOptions.Default);

            // Last of the six categories, matching StateOrProvince in the constructor's list.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.StateOrProvince, 
                    CodeStatDataModel.SynchronizationOptions.Default);

        }

        /// <summary>
        /// If the user cancels any settings changes, cancel (reset) any changed values
        /// as appropriate.
        /// </summary>
        public override void CancelChanges()
        {
            // Reset the Patient lists
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.City,
                    CodeStatDataModel.SynchronizationOptions.RejectChanges);

            // Mirrors the save path category for category, passing RejectChanges instead of
            // Default. Country comes second, as it does in SaveChanges.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.Country,
                    CodeStatDataModel.SynchronizationOptions.RejectChanges);

            // The county or region list is rolled back with RejectChanges.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.CountyOrRegion,
                    CodeStatDataModel.SynchronizationOptions.RejectChanges);

            // The postal code list is rolled back the same way.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.PostalCode,
                    CodeStatDataModel.SynchronizationOptions.RejectChanges);

            // The race list is rolled back the same way.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.Race,
                    CodeStatDataModel.SynchronizationOptions.RejectChanges);

            // The state or province list is the last of the six. No custom field values are
            // touched on cancel.
            DbRepositorySession.ConfigurationAccessor
                .SynchronizeSelectionItemList(SelectionItemCategory.StateOrProvince,
                    CodeStatDataModel.SynchronizationOptions.RejectChanges);
        }
    }
}
