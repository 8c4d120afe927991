/*
 * Extends a field definition with a user-chosen data type and a default value kept as a string. It
 * adds a compatibility test against another definition and a validator for field values.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.CustomFields;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("AC7C2330-8FBC-4214-A0B0-62D5283F07A6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICustomFieldDefinitionEntity : IFieldDefinitionEntity
    {
        /// <summary>
        /// Each CustomFieldDataType member carries a CustomFieldValidator attribute naming a
        /// validator type.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        CustomFieldDataType DataType { get; set; }

        /// <summary>
        /// The default is held as text whatever DataType is.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        string DefaultValue { get; set; }
        bool IsCompatible(ICustomFieldDefinitionEntity definitionToCheck);

        [EntityProperty(EntityPropertyCategory.Other)]
        ICustomFieldValidator ValueValidator { get; }
    }
}
