/*
 * Describes the case events of one report as a disposable, countable enumeration with membership
 * tests and notifications when events are added or deleted. Also defines the hospital-disposition
 * outcomes, which are localized through their own localizer.
 */
namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Events;
    using ObroRo.CSS.ToolBox.Localization;

    //COMVISIBLE : added for documentation purposes
    [Guid("C5FD6DF3-257B-488C-9EEB-D07E966DCBF9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IReportEventSet : IEnumerable<ICaseEventEntity>, IReportEventSetEvents, IDisposable
    {
        /// <summary>
        /// DispId -4 is the standard COM DISPID_NEWENUM, which lets scripting clients iterate with
        /// For Each. The non-generic enumerator is redeclared with new so that it can carry this
        /// id.
        /// </summary>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [DispId(1)]
        Int32 Count { get; }

        IReportEntity ReportEntity { get; }

        Boolean Contains(ICaseEventEntity item);
    }

    //COMVISIBLE : added for documentation purposes
    public interface IReportEventSetEvents
    {
        event EventHandler<ItemAddedEventArgs<ICaseEventEntity>> ItemAdded;

        event EventHandler<ItemDeletedEventArgs<ICaseEventEntity>> ItemDeleted;
    }
    #region Enumerations

    [Localizable(typeof(OutcomeHospitalDispositionLocalizer))]
    public enum OutcomeHospitalDisposition { Unspecified, Admitted, NotTransported, TransportedToIcu, EffortsCeased }
    #endregion
}
