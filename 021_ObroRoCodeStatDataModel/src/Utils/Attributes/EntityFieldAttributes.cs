/*
 * Three attributes, each limited to one use per property, attach metadata to entity properties.
 * They carry a field label, a data entry field identifier, and a binding to a selection list given
 * by item type, category and allowed values. Each stores its constructor arguments in properties
 * that only the constructor sets, and has no other logic.
 */
using System;

using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
   [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
   public class LabeledFieldAttribute : Attribute
   {
      public FieldLabel FieldLabel { get; private set; }

      public LabeledFieldAttribute(FieldLabel fieldLabel)
      {
         FieldLabel = fieldLabel;
      }
   }

   [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
   public sealed class HasFieldDefinitionAttribute : Attribute
   {
      public DataEntryField FieldId { get; private set; }

      public HasFieldDefinitionAttribute(DataEntryField fieldId)
      {
         FieldId = fieldId;
      }
   }

   [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
   public sealed class BoundToSelectionItemListAttribute : Attribute
   {
      /// <summary>
      /// This is stored exactly as given. The constructor does not check it for null or test what
      /// kind of type it is.
      /// </summary>
      public Type SelectionListItemType { get; private set; }

      public SelectionItemCategory Category { get; private set; }

      public AllowedValues AllowedValues { get; private set; }


      public BoundToSelectionItemListAttribute(Type selectionListItemType, SelectionItemCategory category, AllowedValues allowedValues)
      {
         SelectionListItemType = selectionListItemType;
         AllowedValues = allowedValues;
         Category = category;
      }
   }
}
