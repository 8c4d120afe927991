using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    /// <summary>
    /// The entity for the response time custom fields
    /// </summary>
    internal class ResponseCustomFieldEntity : ICustomFiledEntity
    {
        /// <summary>
        /// Initializes the ResponseCustomFieldEntity 
        /// </summary>
        /// <param name="incidentEntity">the parent incident of the custom field</param>
        /// <param name="customResponseField">which custom field is used</param>
        public ResponseCustomFieldEntity(IIncidentEntity incidentEntity, CustomResponseField customResponseField)
        {
            // Label and visibility come from the field's definition, and the value from this
            // incident. IsVisible is the inverse of IsHidden.
            ICustomFieldValue custom = incidentEntity.GetCustomField(customResponseField);
            Label = custom.FieldDefinition.Label;
            Value = custom.Value;
            IsVisible = !custom.FieldDefinition.IsHidden;
        }

        /// <summary>
        /// The label of the custom field
        /// </summary>
        public string Label { get; private set; }

        /// <summary>
        /// The value of the custom field
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Is visible of the value.
        /// </summary>
        public bool IsVisible { get; private set; }
    }
}
