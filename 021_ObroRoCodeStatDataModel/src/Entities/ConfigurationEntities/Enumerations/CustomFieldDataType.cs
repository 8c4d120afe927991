/*
 * Lists the data types a custom field can have. Each type is tied by attribute to the validator
 * class for its values, and every type except Text also has a string alias.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.CustomFields;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    [ComVisible(true)]
    [Guid("9C0E0F6F-D19D-4C36-BC88-587536FA129D")]
    public enum CustomFieldDataType
    {
        [CustomFieldValidator(typeof(CustomFieldTextValidator))]
        Text,

        [CustomFieldValidator(typeof(CustomFieldDateTimeValidator))]
        [StringAlias("DateTime")]
        DateTime,

        /// <summary>
        /// The alias is the C# keyword double, not the member name.
        /// </summary>
        [StringAlias("double")]
        [CustomFieldValidator(typeof(CustomFieldDecimalNumberValidator))]
        DecimalNumber,

        /// <summary>
        /// The alias is the keyword int, again a type name.
        /// </summary>
        [StringAlias("int")]
        [CustomFieldValidator(typeof(CustomFieldIntegerNumberValidator))]
        IntegerNumber,

        [CustomFieldValidator(typeof(CustomFieldYesNoValidator))]
        [StringAlias("YesNo")]
        YesNo
    }
}
