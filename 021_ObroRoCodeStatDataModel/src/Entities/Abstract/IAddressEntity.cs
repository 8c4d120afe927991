/*
 * Models a postal address owned by another writable entity, with an id, change tracking and copy
 * support. Each part of the address is a Primary entity property. The two street lines carry only
 * a field label. City, state or province, postal code, county or region and country are each
 * linked to a data-entry field definition and to a selection-item list of the matching category
 * that allows any value.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("2A3DF8E0-74C3-4C21-A9AD-54E568FA6AEE")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAddressEntity : IWritableEntity, IChangeableEvents, IEntityWithId
    {
        /// <summary>
        /// The copy is created for the parent entity passed here, so an address can be duplicated
        /// under a different owning entity.
        /// </summary>
        IAddressEntity CreateCopy(IWritableEntity parentEntityForCopy);

        /// <summary>
        /// Read-only here; CreateCopy is the member that takes a parent.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IWritableEntity ParentEntity { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.AddressLine1)]
        string Line1 { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.AddressLine2)]
        string Line2 { get; set; }

        /// <summary>
        /// With AllowAnyValues the string is not limited to the items of the City selection list.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.City)]
        [BoundToSelectionItemList(typeof(Entities.ConfigurationEntities.Abstract.ISelectionItemEntity), SelectionItemCategory.City, AllowedValues.AllowAnyValues)]
        string City { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.StateOrProvince)]
        [BoundToSelectionItemList(typeof(Entities.ConfigurationEntities.Abstract.ISelectionItemEntity), SelectionItemCategory.StateOrProvince, AllowedValues.AllowAnyValues)]
        string StateOrProvince { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.PostalCode)]
        [BoundToSelectionItemList(typeof(Entities.ConfigurationEntities.Abstract.ISelectionItemEntity), SelectionItemCategory.PostalCode, AllowedValues.AllowAnyValues)]
        string PostalCode { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.CountyOrRegion)]
        [BoundToSelectionItemList(typeof(Entities.ConfigurationEntities.Abstract.ISelectionItemEntity), SelectionItemCategory.CountyOrRegion, AllowedValues.AllowAnyValues)]
        string CountyOrRegion { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.Country)]
        [BoundToSelectionItemList(typeof(Entities.ConfigurationEntities.Abstract.ISelectionItemEntity), SelectionItemCategory.Country, AllowedValues.AllowAnyValues)]
        string Country { get; set; }
    }
}
