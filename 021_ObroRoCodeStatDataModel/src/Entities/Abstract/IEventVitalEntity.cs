/*
 * Declares the COM-visible contract for an event's vital signs. IEventVitalList holds the vitals
 * that belong to one case event, found by EventValue type or by id. IEventVitalEntity is one
 * reading, with a stored raw short value, a value in configured units, a validity flag and a
 * formatting method.
 */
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
   ///    List of the vitals for a specific event.
   /// </summary>
   [Guid("9AA3CA3F-B169-47AE-9F5A-EE797EF25390")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IEventVitalList : ITrackableCollection<IEventVitalEntity>, IEntityCollection<IEventVitalEntity>
   {
      /// <summary>
      /// DispId -4 is the COM enumerator slot, so automation clients can iterate the list with For
      /// Each; the new keyword hides the inherited GetEnumerator for this COM-facing declaration.
      /// </summary>
      [DispId(-4)]
      new IEnumerator GetEnumerator();

      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      ICaseEventEntity ParentEvent { get; }

      /// <summary>
      /// DispId 0 makes this the default member, so COM callers can index the list by vital type
      /// without naming the property; entries are keyed by EventValue, not by position.
      /// </summary>
      [DispId(0)]
      IEventVitalEntity this[EventValue vitalType] { get; }

      [DispId(1)]
      int Count { get; }

      IEventVitalEntity ById(ReferenceId eventVitalId);

      IEventVitalEntity ByType(EventValue type);

      /// <summary>
      /// The vital's type can be set only here, because IEventVitalEntity.Type has no setter.
      /// </summary>
      IEventVitalEntity CreateNew(EventValue type);

      IEventVitalEntity AddCopy(IEventVitalEntity entity);

      void Delete(IEventVitalEntity vital);

      bool ContainsVital(EventValue key);

      IEventVitalList CopyItems(ICaseEventEntity parentEventForCopy);
   }

   /// <summary>
   ///    A single VITAL value recorded for a specific event.
   /// </summary>
   [Guid("658A3624-F50E-4E88-9EFA-43EC85FAC83A")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IEventVitalEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId
   {
      [EntityProperty(EntityPropertyCategory.Template)]
      IEventVitalEntityTemplate Template { get; }

      /// <summary>
      /// The parent event for the copy is passed in rather than taken from this vital.
      /// </summary>
      IEventVitalEntity CreateCopy(ICaseEventEntity parentEventForCopy);

      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      ICaseEventEntity ParentEvent { get; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      EventValue Type { get; }

      /// <summary>
      /// Only this raw short is marked Primary; ValueInConfiguredUnits below is marked Calculated,
      /// yet it still declares a setter.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      short RawValue { get; set; }

      [EntityProperty(EntityPropertyCategory.Calculated)]
      double ValueInConfiguredUnits { get; set; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      bool IsValid { get; set; }

		string GetFormattedVital();
   }
}
