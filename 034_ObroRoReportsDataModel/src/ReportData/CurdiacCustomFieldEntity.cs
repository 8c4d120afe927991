/*
 * Wraps one custom cardiac field for a report: the constructor fetches the field from the cardiac
 * entity and keeps its value together with its field definition's label and the inverse of its
 * hidden flag.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    internal class CurdiacCustomFieldEntity : ICustomFiledEntity
    {
        public CurdiacCustomFieldEntity(ICardiacEntity cardiacEntity, CustomCardiacField customCardiacField)
        {
            var customCardicaFiedlValue = cardiacEntity.GetCustomField(customCardiacField);

            Label = customCardicaFiedlValue.FieldDefinition.Label;
            Value = customCardicaFiedlValue.Value;
            IsVisible = !customCardicaFiedlValue.FieldDefinition.IsHidden;
        }

        public string Label { get; private set; }
        public string Value { get; private set; }
        public bool IsVisible { get; private set; }
    }
}
