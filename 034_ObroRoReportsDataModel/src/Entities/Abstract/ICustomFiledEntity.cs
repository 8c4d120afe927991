/*
 * A label and value string pair describing one custom field.
 */
namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface ICustomFiledEntity {
        string Label { get; }

        string Value { get; }
    }
}
