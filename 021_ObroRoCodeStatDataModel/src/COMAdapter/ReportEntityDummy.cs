/*
 * Declares an abstract COM-visible base that implements IReportEntity with every member left
 * abstract, so it holds no state or behaviour of its own and concrete subclasses must supply all
 * of it. The attributes fix the COM class id and ProgId and make IReportEntity the default
 * interface. ClassInterfaceType.None stops a class interface from being generated, so COM clients
 * reach members only through the implemented interfaces.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.LifenetInterfaceDefs;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.COMAdapter
{
    /// <summary>
    /// Exposes the <see cref="IReportEntity"/> interface to COM.
    /// </summary>
    [Guid("14A3EC1F-DF34-40E4-AC15-500DF097EA59")]
    [ProgId("RS10v1CsDataModel.ReportEntityDummy")]
    [ComDefaultInterface(typeof(IReportEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public abstract class ReportEntityDummy : IReportEntity
    {
        public abstract bool IsChanged();
        public abstract void MarkAsSaved();
        public abstract long InternalRevision { get; }
        public abstract bool IsEntityDirty( bool ignorePersistentCache );
        public abstract void MarkAsDirty();
        public abstract void MarkPersistentCacheAsDirty();
        public abstract IEntityTreeManager EntityTreeManager { get; }
        public abstract EntityId Id { get; set; }
        public abstract void SetPersistentId( int persistentId );
        public abstract void GenerateNewId();
        public abstract IReportEntity CreateCopy( IDevicePatientRecordEntity parentDevicePatientRecordForCopy );
        public abstract IDevicePatientRecordEntity ParentDevicePatientRecord { get; }
        /// <summary>
        /// EcgFilteringHelper checks this against ReportType.EcgFilter before it opens the device
        /// episode, so only that type is searched for filtered reports.
        /// </summary>
        public abstract ReportType Type { get; }
        public abstract ReportPresentationCapabilities GetPresentationCapabilities();
        public abstract ReportStatus Status { get; set; }
        public abstract bool HasAudio { get; set; }
        public abstract ReferencingEntityId PrimaryEventId { get; set; }
        public abstract DateTime GetReportStartDeviceTime();
        public abstract DateTime GetReportStartAdjustedTime();
        public abstract string GetLabel();
        public abstract string GetDeviceModelString();
        public abstract string GetDeviceIdString();
        /// <summary>
        /// EcgFilteringHelper disposes the returned reference in a using block and calls
        /// MarkAsChanged on it after editing the episode's filtered reports. Implementations must
        /// therefore return a disposable reference whose Value gives the episode.
        /// </summary>
        public abstract IDeviceEpisodeReference CreateDeviceEpisodeReference();
        public abstract IValueAccessor<IDeviceEpisode> GetDeviceEpisodeAccessor();
        /// <summary>
        /// This overload, the one taking an episode object and the one taking a file name all carry
        /// the same captureExistingFile flag.
        /// </summary>
        public abstract void SetDeviceEpisode( IValueAccessor<IDeviceEpisode> newEpisode, bool captureExistingFile );

        public abstract bool HasCPRData { get; }
        public abstract ICPRDataEntity CPRData { get; set; }

        #region IWritableEntity Members

        public abstract IRepositorySession RepositorySession { get; }

        #endregion

        #region IWritableEntityEvents Members

        public abstract event EventHandler<ChangedEventArgs> Changed;

        public abstract event EventHandler<ChangedEventArgs> ChangedDirect;

        #endregion

        #region IReportEntity Members


        public abstract IReport2ReportBindingList SecondaryReportBindings { get; set; }


        public abstract IReportEntity GetOriginReport();


        public abstract IReportEntity[] SelectSecondaryReports();


        /// <summary>
        /// This overload of SelectSecondaryReports filters the report entities with the given
        /// predicate. Both overloads return arrays.
        /// </summary>
        public abstract IReportEntity[] SelectSecondaryReports(Func<IReportEntity, bool> predicate);


        public abstract bool IsCombinedReport { get; }


        public abstract bool IsSecondaryReport();


        public abstract bool IsOriginOfCombinedReport();


        public abstract ReferencingEntityId OriginReportId { get; set; }


        public abstract void SetDeviceEpisode(IDeviceEpisode newEpisode, bool captureExistingFile);


        public abstract void SetDeviceEpisodeFromFile(string fileName, bool captureExistingFile);


        public abstract ICaseEventEntity GetPrimaryEvent();


        public abstract ICaseEventList SelectBoundEvents();


        public abstract bool HasCPRReport { get; }


        /// <summary>
        /// The user adjustment is given in days as a double. The adjustment type is None, User or
        /// System, as localized by TimeAdjustmentTypeHelper.
        /// </summary>
        public abstract void AdjustTime(TimeAdjustmentType adjustmentType, double userAdjustmentInDays);

        public abstract event EventHandler Disposed;

        public abstract bool IsDisposed { get; }

        #endregion
    }
}
