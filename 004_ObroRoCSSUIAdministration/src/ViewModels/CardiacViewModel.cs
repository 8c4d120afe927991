/*
 * Sets up the cardiac part of the data-entry field settings. The constructor builds six field
 * options and hands them to the base class: three predefined fields and three custom fields, all
 * read through the session's configuration accessor. SaveChanges has three steps in order. First
 * it clears stored values for each custom field reported as changed. Then it runs the base save.
 * Last it synchronizes the selection-item lists of the three predefined fields with default
 * options. CancelChanges only synchronizes those same three lists with RejectChanges.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ObroRo.Common.Presentation.Core;
using ObroRo.CSS.UI.Administration.Resources;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public sealed class CardiacViewModel : DataEntryFieldsBase
    {
        public CardiacViewModel(IDatabaseRepositorySession dbRepositorySession, bool allowChanges)
            : base(dbRepositorySession, LocalizableStrings.CardiacCaption, allowChanges)
        {
            // Each option pairs a localized caption with a field definition and uses the
            // DataEntryField name as its string key. Predefined fields come from
            // GetPredefinedFieldDefinition; the three custom ones come from
            // GetCustomFieldDefinition.
            List<OptionViewModel<IFieldDefinitionEntity>> records = new List<OptionViewModel<IFieldDefinitionEntity>>
            {
                new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.ArrestWitnessedByFieldCaption, DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.ArrestWitnessedBy), DataEntryField.ArrestWitnessedBy.ToString()),
                new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.CustomCardiacField1Caption, DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomCardiacField1), DataEntryField.CustomCardiacField1.ToString()),
                new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.CustomCardiacField2Caption, DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomCardiacField2), DataEntryField.CustomCardiacField2.ToString()),
                new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.CustomCardiacField3Caption, DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomCardiacField3), DataEntryField.CustomCardiacField3.ToString()),
                new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.InitialRhythmFieldCaption, DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.InitialRhythm), DataEntryField.InitialRhythm.ToString()),
                new OptionViewModel<IFieldDefinitionEntity>(LocalizableStrings.InterventionFieldCaption, DbRepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.TypeOfIntervention), DataEntryField.TypeOfIntervention.ToString())
            };

            // The built list goes to the base initializer rather than being assigned directly
            // here.
            InitDataEntryFieldsRecords(records);
        }

        /// <summary>
        /// Overridden as an auto-property; the protected setter lets base-class code assign the
        /// collection.
        /// </summary>
        public override ObservableCollection<OptionViewModel<IFieldDefinitionEntity>> DataEntryFieldsRecords { get; protected set; }

        public override void SaveChanges()
        {
            // These custom-field checks and clears all run before base.SaveChanges. Each field is
            // tested separately, so only the changed ones have their values cleared.
            if (WasCustomFieldChanged(DataEntryField.CustomCardiacField1))
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomCardiacField1);
            if (WasCustomFieldChanged(DataEntryField.CustomCardiacField2))
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomCardiacField2);
            if (WasCustomFieldChanged(DataEntryField.CustomCardiacField3))
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomCardiacField3);
            base.SaveChanges();

            // Only the three predefined fields have selection-item categories synchronized here;
            // the custom cardiac fields have none.
            DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.ArrestWitnessedBy, SynchronizationOptions.Default);
            DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.InitialRhythm, SynchronizationOptions.Default);
            DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.TypeOfIntervention, SynchronizationOptions.Default);
        }

        /// <inheritdoc/>
        public override void CancelChanges()
        {
            // Unlike SaveChanges, this does not call the base method; it only rejects pending
            // edits in the three selection-item lists.
            DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.ArrestWitnessedBy, SynchronizationOptions.RejectChanges);
            DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.InitialRhythm, SynchronizationOptions.RejectChanges);
            DbRepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(SelectionItemCategory.TypeOfIntervention, SynchronizationOptions.RejectChanges);
        }
    }
}
