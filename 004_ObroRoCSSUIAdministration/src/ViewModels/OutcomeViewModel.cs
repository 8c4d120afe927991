/*
 * A settings page for three custom outcome fields. The constructor loads each field's current
 * definition through the session's configuration accessor. It wraps each definition with its
 * localized caption and the enum member's name, then hands the list to InitDataEntryFieldsRecords
 * in the base class. On save, each of the three fields that WasCustomFieldChanged reports has its
 * stored values cleared through the session before the base class saves.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Common.Presentation.Core;
using ObroRo.CodeStatDataAccess.Abstract;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public sealed class OutcomeViewModel : DataEntryFieldsBase
    {
        #region c'tor

        public OutcomeViewModel(IDatabaseRepositorySession dbRepositorySession, bool allowChanges)
            : base(dbRepositorySession, Resources.LocalizableStrings.OutcomeCaption, allowChanges)
        {
            // The list order is field 1, then 2, then 3. The third argument is the enum name from
            // ToString, for example "CustomOutcomeField1" for the first entry.
            var dataEntryFieldsRecords = new List<OptionViewModel<ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.IFieldDefinitionEntity>>
                {
                    // Custom focused-Outcome definitions.
                    new OptionViewModel<ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.IFieldDefinitionEntity>(Resources.LocalizableStrings.CustomOutcomeField1Caption, 
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomOutcomeField1), 
                        DataEntryField.CustomOutcomeField1.ToString()),
                    new OptionViewModel<ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.IFieldDefinitionEntity>(Resources.LocalizableStrings.CustomOutcomeField2Caption, 
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomOutcomeField2),
                        DataEntryField.CustomOutcomeField2.ToString()),
                    new OptionViewModel<ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.IFieldDefinitionEntity>(Resources.LocalizableStrings.CustomOutcomeField3Caption, 
                        DbRepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField.CustomOutcomeField3),
                        DataEntryField.CustomOutcomeField3.ToString())
                };
            InitDataEntryFieldsRecords(dataEntryFieldsRecords);
        }

        #endregion
        #region properties

        /// <summary>
        /// The protected setter lets the base class or a subclass assign the collection, while
        /// callers can only read it.
        /// </summary>
        public override ObservableCollection<OptionViewModel<ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract.IFieldDefinitionEntity>> DataEntryFieldsRecords { get; protected set; }

        public override void SaveChanges()
        {
            // Each field is checked and cleared on its own, so changing only field 2 clears values
            // for field 2 alone.
            if (WasCustomFieldChanged(DataEntryField.CustomOutcomeField1))
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomOutcomeField1);

            if (WasCustomFieldChanged(DataEntryField.CustomOutcomeField2))
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomOutcomeField2);

            if (WasCustomFieldChanged(DataEntryField.CustomOutcomeField3))
                DbRepositorySession.ClearCustomFieldValues(DataEntryField.CustomOutcomeField3);

            // This runs only after the clears above, so value removal is issued before the base
            // class saves.
            base.SaveChanges();
        }

        #endregion
    }
}
