/*
 * Declares the COM-visible contract for an incident's timed events. IIncidentEventList holds the
 * events that belong to one incident, reached by position or id, filtered by responder number or
 * event type, and sorted. IIncidentEventEntity is one event, with a fixed type, a responder number
 * and a timestamp.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.LifenetInterfaceDefs;
using ReferenceId = ObroRo.CodeStatDataModel.Entities.Structures.ReferencingEntityId;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
   [Guid("49380B7C-5B83-43DE-B6B4-CB8ABA2815FA")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IIncidentEventList : ITrackableCollection<IIncidentEventEntity>, IEntityCollection<IIncidentEventEntity>
   {
      /// <summary>
      /// DispId -4 exposes this enumerator to COM clients for For Each iteration.
      /// </summary>
      [DispId(-4)]
      new IEnumerator GetEnumerator();

      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      IIncidentEntity ParentIncident { get; }

      /// <summary>
      /// DispId 0 makes the positional indexer the default member for COM callers.
      /// </summary>
      [DispId(0)]
      IIncidentEventEntity this[int index] { get; }

      [DispId(1)]
      int Count { get; }

      IIncidentEventEntity ById(ReferenceId eventId);

      /// <summary>
      /// The event type is chosen only here, because Type has no setter on the entity.
      /// </summary>
      IIncidentEventEntity CreateNew(EventType type);

      IIncidentEventEntity AddCopy(IIncidentEventEntity entity);

      void Delete(IIncidentEventEntity incidentEvent);

      /// <summary>
      /// Hidden from COM, since a generic Func parameter cannot be passed by COM clients; the two
      /// Select methods below offer COM callers fixed filters instead.
      /// </summary>
      [ComVisible(false)]
      IIncidentEventList SelectAsReadOnly(Func<IIncidentEventEntity, bool> selector);

      IIncidentEventList SelectByResponderNumber(ResponderNumber responderNumber);

      IIncidentEventList SelectByType(EventType type);

      void Sort();

		IIncidentEventList CopyItems(IIncidentEntity parentIncidentForCopy);
   }

   [Guid("90A8B4FE-A1B7-49C7-B17E-7D9E8A89859F")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IIncidentEventEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId
   {
      IIncidentEventEntity CreateCopy(IIncidentEntity parentIncidentForCopy);

      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      IIncidentEntity ParentIncident { get; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      EventType Type { get; }

      /// <summary>
      /// Categorized as a ReferencingId property, unlike Type and DateTime, which are Primary.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.ReferencingId)]
      ResponderNumber ResponderNumber { get; set; }

      [EntityProperty(EntityPropertyCategory.Primary)]
      DateTime DateTime { get; set; }

      string GetLabel();
   }
}
