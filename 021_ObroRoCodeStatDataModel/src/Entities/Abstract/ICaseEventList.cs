/*
 * Declares the COM-visible list of events in a case, with COM dispatch ids on enumeration, the
 * indexer and Count. It also offers filtered views by category, device patient record id and event
 * type, creation of plain and report-bound events, and list-level value lookups keyed by event
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;

using ObroRo.Interop.LifenetInterfaceDefs;

using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {
    [Guid("D5EE5B30-47EC-4D8F-834B-6E21AB374E9D")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaseEventList : ITrackableCollection<ICaseEventEntity>, IEntityCollection<ICaseEventEntity>
    {

        [DispId(-4)]
        new IEnumerator GetEnumerator();
        
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }
        
        [DispId(0)]
        new ICaseEventEntity this[int index] { get; }
        
        [DispId(1)]
        new int Count { get; }
        
        ICaseEventEntity ById(ReferencingEntityId eventId);

        /// <summary>
        /// Takes a Func delegate, which COM cannot marshal, so it is ComVisible(false); the other
        /// Select methods take plain enum or id arguments and remain COM-visible.
        /// </summary>
        [ComVisible(false)]
        ICaseEventList SelectAsReadOnly(
            Func<ICaseEventEntity, Boolean> selector
        );

        ICaseEventList SelectByCategory(
            EventCategory category
        );

        /// <summary>
        /// Filters by an EntityId, whereas ById takes a ReferencingEntityId.
        /// </summary>
        ICaseEventList SelectByDprId(EntityId dprId);

        ICaseEventList SelectByType(
            EventType type
        );
            
        /// <summary>
        /// Create new event in this collection.
        /// </summary>
        ICaseEventEntity CreateNew(EventType type);

        /// <summary>
        /// Creates new report-bound event in this collection.
        /// </summary>
        ICaseEventEntity CreateNewReportBound(EventType type, IReportEntity report, DateTime deviceTime);
        
        /// <summary>
        /// Add copy of specified event to this collection.
        /// </summary>
        ICaseEventEntity AddCopy(ICaseEventEntity entity);
        
        /// <summary>
        /// Delete specified event from the collection
        /// </summary>
        void Delete(ICaseEventEntity item);

        void Sort();

        ICaseEventList CopyItems(ICaseEntity parentCaseForCopy);

        /// <summary>
        /// These add an EventType to the per-event getters to choose which event's value is read;
        /// when several events share that type, which one is used depends on the implementation.
        /// </summary>
        String GetStringEventValueOrDefault(
            EventType eventType,
            EventValue valueType,
            String defaultValue
        );

        Boolean GetBooleanEventValueOrDefault(
            EventType eventType,
            EventValue valueType,
            Boolean defaultValue
        );

        Int32 GetInt32EventValueOrDefault(
            EventType eventType,
            EventValue valueType,
            Int32 defaultValue
        );

        String GetFormattedEventValueOrDefault(
            EventType eventType,
            EventValue valueType,
            String defaultValue
        );

    }

}
