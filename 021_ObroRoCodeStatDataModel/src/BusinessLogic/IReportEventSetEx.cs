/*
 * Extends a report's event set with the notion of active events. Callers can test a single event,
 * list the active events that have CPR meaning, or list the inactive events that follow a given
 * active one. Subscribers are notified when an event's activity or CPR meaning changes.
 */
namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Utils;
    using ObroRo.CodeStatDataModel.Events;

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("AFEFDBA5-04B0-43E4-9704-DA0E64EE7648")]
    [ComVisible(true)]
    public interface IReportEventSetEx : IReportEventSet, IReportEventSetExEvents
    {
        Boolean IsActive(ICaseEventEntity eventEntity);

        /// <summary>
        /// Hidden from COM because it returns a generic List, which COM cannot marshal.
        /// </summary>
        [ComVisible(false)]
        List<ICaseEventEntity> SelectActiveEventsWithCPRMeaning();

        [ComVisible(false)]
        List<ICaseEventEntity> SelectSubsequentInactiveEvents(ICaseEventEntity activeEvent);
    }

    public interface IReportEventSetExEvents
    {
        event EventHandler<EventActivityChangedEventArgs> EventActivityChanged;
        event EventHandler<EventCPRMeaningChangedEventArgs> EventCPRMeaningChanged;
    }
}
