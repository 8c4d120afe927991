/*
 * Converts a custom patient field slot (1 to 3) to the matching DataEntryField identifier.
 */
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CustomPatientFieldExtensions
    {
        public static DataEntryField ToDataEntryFieldId(this CustomPatientField customField)
        {
            switch (customField)
            {
            case CustomPatientField.Field1:
                return DataEntryField.CustomPatientField1;

            case CustomPatientField.Field2:
                return DataEntryField.CustomPatientField2;

            case CustomPatientField.Field3:
                return DataEntryField.CustomPatientField3;
            }
            // Any other value, including undefined casts, quietly yields DataEntryField.None and
            // does not throw.
            return DataEntryField.None;
        }
    }
}
