/*
 * Takes one custom outcome field from an outcome entity and copies its label, value and visibility
 * into a report entity.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    internal class OutcomeCustomFieldEntity : ICustomFiledEntity
    {
        public OutcomeCustomFieldEntity(IOutcomeEntity outcomeEntity, CustomOutcomeField customOutcomeField)
        {
            // Label and Value are copied once here, so later changes to the outcome entity do not
            // reach this object.
            var fieldValue = outcomeEntity.GetCustomField(customOutcomeField);
            Label = fieldValue.FieldDefinition.Label;
            Value = fieldValue.Value;
            // Visibility is the inverse of the definition's hidden flag.
            IsVisible = !fieldValue.FieldDefinition.IsHidden;
        }

        #region Implementation of ICustomFiledEntity

        public string Label { get; private set; }
        public string Value { get; private set; }
        public bool IsVisible { get; private set; }
        #endregion
    }
}
