using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Custom field Extensions
    /// </summary>
    public static class CustomOutcomeFieldExtensions
    {
        /// <summary>
        /// Convert the customField id to a DataEntryField
        /// </summary>
        /// <param name="customField"> the custom field </param>
        /// <returns> the DataEntryField equivalent </returns>
        public static DataEntryField ToDataEntryFieldId(this CustomOutcomeField customField)
        {
            switch (customField)
            {
                case CustomOutcomeField.Field1:
                    return DataEntryField.CustomOutcomeField1;

                case CustomOutcomeField.Field2:
                    return DataEntryField.CustomOutcomeField2;

                case CustomOutcomeField.Field3:
                    return DataEntryField.CustomOutcomeField3;

                // Any other value maps to DataEntryField.None instead of throwing. The outcome's
                // field setup then looks up the None definition.
                default:
                    return DataEntryField.None;
            }
        }
    }
}
