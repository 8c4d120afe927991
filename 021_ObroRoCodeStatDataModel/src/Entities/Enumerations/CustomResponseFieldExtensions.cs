using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Custom field Extensions
    /// </summary>
    public static class CustomResponseFieldExtensions
    {
        /// <summary>
        /// Convert the customField id to a DataEntryField
        /// </summary>
        /// <param name="customField"> the custom field </param>
        /// <returns> the DataEntryField equivalent </returns>
        public static DataEntryField ToDataEntryFieldId(this CustomResponseField customField)
        {
            switch (customField)
            {
                case CustomResponseField.Field1:
                    return DataEntryField.CustomResponseField1;

                case CustomResponseField.Field2:
                    return DataEntryField.CustomResponseField2;

                case CustomResponseField.Field3:
                    return DataEntryField.CustomResponseField3;

                // Any other value, including Unspecified-like members, maps to DataEntryField.None
                // instead of throwing, so callers must handle None.
                default:
                    return DataEntryField.None;
            }
        }
    }
}
