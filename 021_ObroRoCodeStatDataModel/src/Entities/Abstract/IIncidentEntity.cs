/*
 * Declares the COM-visible contract for the incident that belongs to a case. It covers identifiers
 * and location fields, a single incident address, lookup of custom field values, and two
 * collections for responders and incident events. Several string fields carry attributes that tie
 * them to a data-entry field definition and to a selection-item category.
 */
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ReferenceId = ObroRo.CodeStatDataModel.Entities.Structures.ReferencingEntityId;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
   /// <summary>
   /// Unlike the list entities in this namespace, this interface does not extend IEntityWithId.
   /// </summary>
   [Guid("029CCB1C-86F5-48DD-A978-DF00662F4046")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IIncidentEntity : IWritableEntity, IWritableEntityEvents
   {
      /// <summary>
      /// Takes the case that will own the copy, so a copied incident can be placed under a
      /// different case.
      /// </summary>
      IIncidentEntity CreateCopy(ICaseEntity parentCaseForCopy);

      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      ICaseEntity ParentCase { get; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.IncidentUserEnteredId)]
      string UserEnteredIncidentId { get; set; }

      /// <summary>
      /// Marked ChildEntity: a single address that belongs to the incident, and it has a setter, so
      /// it can be replaced.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.ChildEntity)]
      IAddressEntity IncidentAddress { get; set; }

      /// <summary>
      /// Custom responses are read through this method, keyed by CustomResponseField, rather than
      /// exposed as properties.
      /// </summary>
      ICustomFieldValue GetCustomField(CustomResponseField fieldId);

      /// <summary>
      /// The same three attributes recur on the selection-bound strings that follow; each names its
      /// own field definition and selection-item category, and every one uses
      /// AllowedValues.AllowAnyValues.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      [HasFieldDefinition(Entities.ConfigurationEntities.Enumerations.DataEntryField.IncidentGeographicCode)]
      [BoundToSelectionItemList(typeof(ISelectionItemEntity),
         Entities.ConfigurationEntities.Enumerations.SelectionItemCategory.IncidentGeographicCode,
         AllowedValues.AllowAnyValues)]
      string IncidentGeographicCode { get; set; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      [HasFieldDefinition(Entities.ConfigurationEntities.Enumerations.DataEntryField.IncidentType)]
      [BoundToSelectionItemList(typeof(ISelectionItemEntity),
         Entities.ConfigurationEntities.Enumerations.SelectionItemCategory.IncidentType,
         AllowedValues.AllowAnyValues)]
      string IncidentType { get; set; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      [HasFieldDefinition(Entities.ConfigurationEntities.Enumerations.DataEntryField.IncidentLocationType)]
      [BoundToSelectionItemList(typeof(ISelectionItemEntity),
         Entities.ConfigurationEntities.Enumerations.SelectionItemCategory.IncidentLocationType,
         AllowedValues.AllowAnyValues)]
      string IncidentLocationType { get; set; }

      /// <summary>
      /// Carries only a LabeledField attribute, with no field definition or selection-item binding,
      /// unlike its neighbors.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.IncidentLocationName)]
      string IncidentLocationName { get; set; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      [HasFieldDefinition(Entities.ConfigurationEntities.Enumerations.DataEntryField.LocationInsideFacility)]
      [BoundToSelectionItemList(typeof(ISelectionItemEntity),
         Entities.ConfigurationEntities.Enumerations.SelectionItemCategory.LocationInsideFacility,
         AllowedValues.AllowAnyValues)]
      string LocationInsideFacility { get; set; }

      /// <summary>
      /// The attribute names the element type of the collection: IResponderEntity here and
      /// IIncidentEventEntity below.
      /// </summary>
      [EntityCollectionProperty(typeof(IResponderEntity))]
      IResponderList Responders { get; set; }

      [EntityCollectionProperty(typeof(IIncidentEventEntity))]
      IIncidentEventList IncidentEvents { get; set; }
   }
}
