using System;
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.LifenetInterfaceDefs;
using ReferenceId = ObroRo.CodeStatDataModel.Entities.Structures.ReferencingEntityId;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
   /// <summary>
   /// Values recorded for one case event. The list is keyed by EventValue type rather than by
   /// position.
   /// </summary>
   [Guid("61D896FA-566B-486E-B155-097CBF92C2CB")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IEventValueList : ITrackableCollection<IEventValueEntity>, IEntityCollection<IEventValueEntity>
   {
      /// <summary>
      /// DISPID_NEWENUM, so For Each works in COM clients.
      /// </summary>
      [DispId(-4)]
      new IEnumerator GetEnumerator();

      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      ICaseEventEntity ParentEvent { get; }

      /// <summary>
      /// Default member (DISPID_VALUE), so automation clients can write list(type). It takes an
      /// EventValue, not an index.
      /// </summary>
      [DispId(0)]
      IEventValueEntity this[EventValue valueType] { get; }

      [DispId(1)]
      int Count { get; }

      IEventValueEntity ById(ReferenceId eventValueId);

      IEventValueEntity ByType(EventValue type);

      IEventValueEntity CreateNew(EventValue type);

      /// <summary>
      /// Returns the existing entity for the type if there is one, otherwise creates it.
      /// </summary>
      IEventValueEntity GetByTypeOrCreateNew(EventValue type);

      IEventValueEntity AddCopy(IEventValueEntity entity);

      void Delete(IEventValueEntity eventValue);

      bool ContainsValue(EventValue key);

      IEventValueList CopyItems(ICaseEventEntity parentEventForCopy);
   }

   [Guid("9699135C-B183-48D7-B7FE-0F9505CE3805")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IEventValueEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId
   {
      [EntityProperty(EntityPropertyCategory.Template)]
      IEventValueEntityTemplate Template { get; }

      IEventValueEntity CreateCopy(ICaseEventEntity parentEventForCopy);

      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      ICaseEventEntity ParentEvent { get; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      EventValue Type { get; }

      /// <summary>
      /// Untyped view of the stored value. The typed accessors below read and write it by kind.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      object Value { get; }

      /// <summary>
      /// Whether these typed accessors are stored or calculated depends on context, as
      /// PrimaryOrCalculatedContextSensitive marks.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.PrimaryOrCalculatedContextSensitive)]
      int ValueInt32Raw { get; set; }

      /// <summary>
      /// Double even though the name says Int32: this is the raw integer expressed in the
      /// configured units.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.PrimaryOrCalculatedContextSensitive)]
      double ValueInt32InConfiguredUnits { get; set; }

      [EntityProperty(EntityPropertyCategory.PrimaryOrCalculatedContextSensitive)]
      bool ValueBoolean { get; set; }

      [EntityProperty(EntityPropertyCategory.PrimaryOrCalculatedContextSensitive)]
      string ValueString { get; set; }

      /// <summary>
      ///    Returns the current VALUE formatted according to the current template.
      /// </summary>
      /// <returns>Formatted VALUE as a string.</returns>
      /// <remarks>
      ///    The returned string value does NOT include appended text (i.e. "<4 mcg/L").  This
      ///    could be problematic when formatting for reporting and the appended text should be
      ///    included in the result.  If that is ever the case, add an extra condition and/or argument
      ///    to the method to indicate that appended text should be included and any appropriate text
      ///    should be appended before returning the string result.
      /// </remarks>
      string GetFormattedValue();

      /// <summary>
      /// Generic methods cannot be exposed through COM interop, so both ToEnum overloads are hidden
      /// from COM clients.
      /// </summary>
      [ComVisible(false)]
      TEnum ToEnum<TEnum>() where TEnum : struct, IConvertible;

      [ComVisible(false)]
      object ToEnum();
   }
}
