/*
 * Maps each custom cardiac field to the data entry field id used to look up its field definition.
 * Field1 to Field3 map to CustomCardiacField1 to CustomCardiacField3.
 */
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class CustomCardiacFieldExtensions
    {
        public static DataEntryField ToDataEntryFieldId(this CustomCardiacField customField)
        {
            switch (customField)
            {
                case CustomCardiacField.Field1:
                    return DataEntryField.CustomCardiacField1;

                case CustomCardiacField.Field2:
                    return DataEntryField.CustomCardiacField2;

                case CustomCardiacField.Field3:
                    return DataEntryField.CustomCardiacField3;

                // Any other value, including Unspecified, maps to DataEntryField.None.
                default:
                    return DataEntryField.None;
            }
        }
    }
}
