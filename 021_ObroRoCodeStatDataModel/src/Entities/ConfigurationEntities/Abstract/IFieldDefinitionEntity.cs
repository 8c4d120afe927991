/*
 * Declares the common part of a data entry field definition. It records which DataEntryField it
 * describes and three fixed capabilities: CanHideField, CanEditLabel and MaxTextLength. IsHidden
 * and Label are the only settable members. Predefined and custom definitions both extend it.
 */
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract
{
    [ComVisible(true)]
    [Guid("7446FA81-F229-4751-B1FB-19DD243DEB34")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFieldDefinitionEntity : IWritableEntity, IEntityWithRevision
    {
        /// <summary>
        /// This is a read-only key into DataEntryField. Members from 47 up have no configurable
        /// definition.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        DataEntryField FieldId { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        bool CanHideField { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        bool CanEditLabel { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        int MaxTextLength { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        bool IsHidden { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        string Label { get; set; }
    }
}
