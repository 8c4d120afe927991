/*
 * Takes a snapshot of one patient custom field, copying its label, its value and whether it is
 * shown. After construction the object no longer depends on the patient entity.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
    internal class PatientCustomFieldEntity : ICustomFiledEntity
    {
        #region Constructor(s)

        public PatientCustomFieldEntity(IPatientEntity patientEntity,
                                  CustomPatientField customPatientField)
        {
            var customField = patientEntity.GetCustomField(customPatientField);

            Label = customField.FieldDefinition.Label;
            Value = customField.Value;
            // The field definition stores a hidden flag, so visibility is its negation.
            IsVisible = !customField.FieldDefinition.IsHidden;
        }

        #endregion

        #region ICustomFiledEntity members

        public String Label
        {
            get;
            private set;
        }

        public String Value
        {
            get;
            private set;
        }

        public Boolean IsVisible
        {
            get;
            private set;
        }

        #endregion
    }
}
