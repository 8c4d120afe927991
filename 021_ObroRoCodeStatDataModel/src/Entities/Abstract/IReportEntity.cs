using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;


namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// COM clients bind by vtable slot on this IUnknown-only interface. Members must keep their
    /// order while the GUID stays the same.
    /// </summary>
    [Guid("3733B792-8899-4742-BF13-42B3808ED21C")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IReportEntity : IWritableEntity, IEntityWithId
    {
        IReportEntity CreateCopy(IDevicePatientRecordEntity parentDevicePatientRecordForCopy);

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IDevicePatientRecordEntity ParentDevicePatientRecord { get; }

        /// <summary>
        /// Type has no setter here. IReportList.CreateNew takes the type when a report is created.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        ReportType Type { get; }

        ReportPresentationCapabilities GetPresentationCapabilities();

        [EntityProperty(EntityPropertyCategory.Primary)]
        ReportStatus Status { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        bool HasAudio { get; set; }

        /// <summary>
        /// Holds an id, not an object, so a link to the primary event can be kept independently of
        /// whether the event object is loaded.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ReferencingId)]
        ReferencingEntityId PrimaryEventId { get; set; }

        DateTime GetReportStartAdjustedTime();
        DateTime GetReportStartDeviceTime();

        string GetLabel();

        string GetDeviceModelString();

        string GetDeviceIdString();

        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool HasCPRData { get; }

        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        ICPRDataEntity CPRData { get; set; }

        IDeviceEpisodeReference CreateDeviceEpisodeReference();

        /// <summary>
        /// IValueAccessor&lt;IDeviceEpisode&gt; is generic and cannot cross COM. COM clients use
        /// SetDeviceEpisode(IDeviceEpisode) or SetDeviceEpisodeFromFile instead.
        /// </summary>
        [ComVisible(false)]
        IValueAccessor<IDeviceEpisode> GetDeviceEpisodeAccessor();

        /// <summary>
        /// The default value of captureExistingFile is compiled into each caller, so changing it
        /// here does not affect already-built callers until they are rebuilt.
        /// </summary>
        [ComVisible(false)]
        void SetDeviceEpisode(
            IValueAccessor<IDeviceEpisode> newEpisode,
            bool captureExistingFile = false);

        /// <summary>
        /// Links to other reports are stored as ReportDPRIdPair items, so a link can name a report
        /// in another device patient record.
        /// </summary>
        [EntityCollectionProperty(typeof(IReport2ReportBindingList))]
        IReport2ReportBindingList SecondaryReportBindings { get; set; }

        IReportEntity GetOriginReport();

        IReportEntity[] SelectSecondaryReports();

        /// <summary>
        /// The Func predicate cannot be marshalled to COM. COM clients get the parameterless
        /// overload and filter the array themselves.
        /// </summary>
        [ComVisible(false)]
        IReportEntity[] SelectSecondaryReports(Func<IReportEntity, bool> predicate);

        [EntityProperty(EntityPropertyCategory.Calculated)]
        [SuppressMessage ("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", 
        Justification="Computed property, not collection")]
        bool IsCombinedReport { get; }

        bool IsSecondaryReport();

        bool IsOriginOfCombinedReport();

        /// <summary>
        /// Holds the origin report by id. GetOriginReport resolves the report object.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ReferencingId)]
        ReferencingEntityId OriginReportId { get; set; }

        /// <summary>
        /// This is the COM-visible form of SetDeviceEpisode. The generic overload above is hidden
        /// from COM.
        /// </summary>
        void SetDeviceEpisode(IDeviceEpisode newEpisode, bool captureExistingFile = false);

        void SetDeviceEpisodeFromFile(string fileName, bool captureExistingFile = false);

        /// <summary>
        /// Searches all events associated with this report and returns the first Primary event that is found or null if no primary 
        /// event is associated with this report
        /// </summary>
        /// <remarks> In most of CODE-Stat's model organization, a Report is bound to a single CaseEvent. However analysis time
        /// of multiple ECG reports is organized on a model where a pair of ECG reports (containing the Pre and Post phase
        /// of a shock event) are bound to a primary event, and other reports that incidentally overlap the shock event
        /// are bound to other events.</remarks>
        ICaseEventEntity GetPrimaryEvent();

        /// <summary>
        /// Returns a CaseEventWrapper (ICaseEventList) containing all the events associated with this report.
        /// May return a collection with zero, one, or multiple events.
        /// </summary>
        /// <remarks> In most of CODE-Stat's model organization, a Report is bound to a single CaseEvent. However analysis time
        /// of multiple ECG reports is organized on a model where a pair of ECG reports (containing the Pre and Post phase
        /// of a shock event) are bound to a primary event, and other reports that incidentally overlap the shock event
        /// are bound to other events.</remarks>
        ICaseEventList SelectBoundEvents();

        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool HasCPRReport { get; }

        /// <summary>
        /// userAdjustmentInDays is a fraction of a day. For example, 1.5 is 36 hours and one minute
        /// is 1/1440, about 0.000694. It defaults to 0 when omitted.
        /// </summary>
        void AdjustTime(TimeAdjustmentType adjustmentType, double userAdjustmentInDays = 0);
    }
}
