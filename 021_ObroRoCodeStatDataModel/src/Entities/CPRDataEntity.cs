/*
 * Keeps one report's CPR data: the sensor (true CPR) compression list, the CDAC result with its
 * sample points, two persisted flags and a comment. It merges sensor compressions and CDAC
 * C-events into a lazily built, time-sorted list, and listens for changes to either source so that
 * the list is dropped and rebuilt on the next access. AddCompression and RemoveCompression edit
 * the sources and update the merged list in place; they detach the change handlers while they do
 * so. Statistics come from a cache that runs each factory the first time that entry is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using AlgorithmResult = ObroRo.CodeStatDataModel.Entities.Enumerations.CPRAlgorithmResult;
namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    ///     The CPR data entity.
    /// </summary>
    [Guid("DE749D2D-B87C-4D9C-BDDD-FE5382CB13F8")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICPRDataEntity))]
    [ProgId("RS10v1CsDataModel.CPRDataEntity")]
    [ComVisible(true)]
    public class CPRDataEntity : CompositeEntity, ICPRDataEntity
    {
        /// <summary>
        /// Distinct keys into _parentCaseBoundCache; each one matches one factory registered in
        /// InitializeCache and one Read call below.
        /// </summary>
        private const int CachedFieldIdByPeriodStatistics = 1;
        private const int CachedFieldIdByMinuteStatistics = 2;
        private const int CachedFieldIdCPRShockPauseStatistics = 3;
        private readonly CacheManager _parentCaseBoundCache;
        private readonly LazyInitializer<ICVDACResultEntity> _cvdacResult;
        private readonly LazyInitializer<ITrueCPRCompressionList> _trueCPRCompressions;
        /// <summary>
        /// Merged compression list keyed by device time; null means it has not been built or was
        /// discarded by UnderlyingCompressionsChanged.
        /// </summary>
        private SortedList<DateTime, Compression> _compressions;
        private bool _areCPRPeriodsAnnotated;
        private bool _areAutoCreatedEventsAltered;
        private string _byCPRPeriodComment = string.Empty;
        private readonly EntityEvent<ChangedEventArgs> _compressionsChangedEvent;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CPRDataEntity" /> class.
        /// </summary>
        /// <param name="parentReport">Parent report entity (must not be <code>null</code>)</param>
        public CPRDataEntity(IReportEntity parentReport)
            : base(parentReport.EntityTreeManager)
        {
            // A null parentReport already fails in the base-constructor argument, before this line
            // runs.
            ParentReport = parentReport;
            _cvdacResult = new LazyInitializer<ICVDACResultEntity>(CreateCVDACResultEntity);
            _trueCPRCompressions = new LazyInitializer<ITrueCPRCompressionList>(CreateTrueCPRCompressionList);

            // The cache must exist before InitializeCache registers factories in it, so these two
            // lines must stay in this order.
            _parentCaseBoundCache = new CacheManager(ParentReport.ParentDevicePatientRecord.ParentCase);
            InitializeCache();

            // Both lazy values are registered as children; their factories run only on first
            // access to CVDACResult or TrueCPRCompressions.
            AddChild(_cvdacResult);
            AddChild(_trueCPRCompressions);

            // The event is registered with EliminateDuplicatesFilter; CompressionsChanged
            // subscriptions and InvokeCompressionsChanged both go through it.
            _compressionsChangedEvent = EntityTreeManager.StateController.EventManager.RegisterEvent<ChangedEventArgs>(
                this,
                EntityEventFilters.EliminateDuplicatesFilter);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CPRDataEntity" /> class from data row
        /// </summary>
        /// <param name="parentReport">Parent report entity (must not be <code>null</code>)</param>
        /// <param name="dataRecord">Data record with the data for the new event entity (must not be <code>null</code>)</param>
        public CPRDataEntity(IReportEntity parentReport, IDataRecord dataRecord)
            : this(parentReport)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            // The casts need real booleans in these columns; a DBNull value throws
            // InvalidCastException.
            _areCPRPeriodsAnnotated = (bool)dataRecord["AreCPRPeriodsAnnotated"];
            _areAutoCreatedEventsAltered = (bool)dataRecord["AreAutoCreatedEventsAltered"];
            // The comment column may be null, in which case the helper is given string.Empty as
            // the fallback.
            _byCPRPeriodComment = DataFieldHelper.GetNullableDataField(dataRecord["ByCPRPeriodComment"], string.Empty);
        }

        /// <summary>
        /// By-minute statistics always use Auto. By-period statistics use the configured
        /// ReportViewMode, read once here, so a later configuration change does not reach this
        /// instance's period factory.
        /// </summary>
        private void InitializeCache()
        {
            IConfigurationService configurationService = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>();
            CPRReportViewMode byCprPeriodMode = configurationService.Configuration
                                                                    .FeatureSpecificSettings.CPRAnalysisSettings
                                                                    .CprConfiguration.ReportViewMode;

            const CPRReportType byCprPeriodType = CPRReportType.ByPeriod;
            const CPRReportType byCprMinuteType = CPRReportType.ByMinute;

            // The lambdas capture this and run only when Read is first called for their key, not
            // when they are registered here.
            _parentCaseBoundCache.Add(
                CachedFieldIdByMinuteStatistics,
                () =>
                    {
                        CPRStatisticsEntity statistics;
                        // TryCalculate's result code and its out statistics are stored together in
                        // one tuple, so GetByMinuteStatistics can return both from one cached
                        // entry.
                        AlgorithmResult result = CPRStatisticsEntity.TryCalculate(this, byCprMinuteType, CPRReportViewMode.Auto, out statistics);
                        return new Tuple<AlgorithmResult, ICPRStatisticsEntity>(result, statistics);
                    });

            _parentCaseBoundCache.Add(
                CachedFieldIdByPeriodStatistics,
                () =>
                    {
                        CPRStatisticsEntity statistics;
                        AlgorithmResult result = CPRStatisticsEntity.TryCalculate(this, byCprPeriodType, byCprPeriodMode, out statistics);
                        return new Tuple<AlgorithmResult, ICPRStatisticsEntity>(result, statistics);
                    });

            _parentCaseBoundCache.Add(
                CachedFieldIdCPRShockPauseStatistics,
                () => new CPRShockPauseStatisticsEntity(this));
        }

        /// <summary>
        ///     Gets SortedCompressionList
        /// </summary>
        public SortedList<DateTime, Compression> SortedCompressionList
        {
            get
            {
                // The list is rebuilt here after UnderlyingCompressionsChanged has cleared it.
                if (_compressions == null)
                {
                    _compressions = GetCompressionList();
                }
                return _compressions;
            }
        }

        private ICVDACResultEntity CreateCVDACResultEntity()
        {
            // While the entity tree disallows initialization, the lazy value becomes null and
            // CVDACResult returns null.
            if (false == EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }

            // A report with an empty persistent id gets a new empty entity; otherwise the result
            // is loaded through the case data accessor.
            return ParentReport.Id.IsPersistentIdEmpty()
                       ? new CVDACResultEntity(this)
                       : RepositorySession.CaseDataAccessor.LoadCVDACResult(this);
        }

        private ITrueCPRCompressionList CreateTrueCPRCompressionList()
        {
            if (false == EntityTreeManager.IsInitializationAllowed)
            {
                return null;
            }

            // Same choice as CreateCVDACResultEntity: a new list for a report with no persistent
            // id, otherwise a loaded one.
            return ParentReport.Id.IsPersistentIdEmpty()
                       ? new TrueCPRCompressionList(this)
                       : RepositorySession.CaseDataAccessor.LoadTrueCPRCompressionList(this);
        }

        private SortedList<DateTime, Compression> GetCompressionList()
        {
            var compressions = new List<Compression>();
            var compressionsToDelete = new List<Compression>();

            // Sensor compressions that the user deleted are left out of the merged list.
            compressions.AddRange(from c in TrueCPRCompressions where !c.DeletedByUser select new Compression(c));

            // Without a successful CDAC run, the merged list holds only sensor compressions.
            if (CVDACResult.IsSuccessfullyProcessedWithCDAC)
            {
                double threshold = CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>()
                                                 .Configuration
                                                 .FeatureSpecificSettings.CPRAnalysisSettings
                                                 .SacSettings.CompressionPauseThresholdSec;
                // The pause threshold is read in seconds from configuration on every rebuild; the
                // matching tolerance is fixed at 0.5 s.
                var compressionPauseThreshold = TimeSpan.FromSeconds(threshold);
                var trueCprTimingTolerance = TimeSpan.FromSeconds(0.5);

                // The enumerator is on compressions, so removals are only collected in
                // compressionsToDelete and applied after the loop; changing a List<T> during
                // enumeration makes MoveNext throw.
                IEnumerator<Compression> trueCprCompressionsEnumerator = compressions.GetEnumerator();
                bool hasTrueCprCompression = trueCprCompressionsEnumerator.MoveNext();

                // The result is copied into a List so that conflicting CDAC events can be removed
                // with RemoveAt during the walk.
                var emulCompressionIndexes = CVDACResult.CPRSamplePoints
                                                        .SelectSamplesWithEvents(CPREventFilter.EventsC).ToList();
                // Holds the last sensor compression before the current emulated event; it stays
                // null until one has been passed.
                Compression? previousTrueCprCompression = null;
                // This is a merge walk: both sequences only move forward. Each emulated event is
                // compared with the sensor compressions on either side of it.
                for (int emulCompressionEnumeratorIndex = 0;
                     emulCompressionEnumeratorIndex < emulCompressionIndexes.Count;
                     emulCompressionEnumeratorIndex++)
                {
                    var emulCompressionTime = CVDACResult.SampleNumberToDeviceTime(emulCompressionIndexes[emulCompressionEnumeratorIndex], true);
                    // When the sensor compressions are used up, the loop is skipped and every
                    // later emulated event is kept unchanged.
                    while (hasTrueCprCompression)
                    {
                        Compression trueCprCompression = trueCprCompressionsEnumerator.Current;
                        DateTime trueCprCompressionTime = trueCprCompression.DeviceTime;
                        // Sensor compressions earlier than the emulated event are passed over, and
                        // the last one passed is remembered as the previous neighbour.
                        if (trueCprCompressionTime < emulCompressionTime)
                        {
                            previousTrueCprCompression = trueCprCompression;
                            hasTrueCprCompression = trueCprCompressionsEnumerator.MoveNext();
                            continue;
                        }

                        DateTime previousTrueCprCompressionTime = previousTrueCprCompression.HasValue
                                                                      ? previousTrueCprCompression.Value.DeviceTime
                                                                      : DateTime.MinValue;
                        // The emulated event is kept only if it sits in a sensor pause at least
                        // the threshold long and is more than 0.5 s from both neighbours. Example
                        // with a 2 s threshold: sensor compressions at 10.0 s and 11.0 s and an
                        // event at 10.3 s. The gap is 1.0 s, under the threshold, so the event
                        // conflicts.
                        if (!((!previousTrueCprCompression.HasValue ||
                               trueCprCompressionTime - previousTrueCprCompressionTime >= compressionPauseThreshold) &&
                              (!previousTrueCprCompression.HasValue ||
                               emulCompressionTime - previousTrueCprCompressionTime > trueCprTimingTolerance) &&
                              trueCprCompressionTime - emulCompressionTime > trueCprTimingTolerance))
                        {
                            // In a conflict, a user-created event wins over nearby sensor data. In
                            // the example, 0.3 s to the previous compression is less than 0.7 s to
                            // the next and no more than 0.5 s, so the compression at 10.0 s is
                            // deleted. If neither neighbour is within 0.5 s, nothing is deleted
                            // and the event stays.
                            if (CVDACResult.CPRSamplePoints
                                           .GetSamplePointInfo(emulCompressionIndexes[emulCompressionEnumeratorIndex])
                                           .CEventType == CPREventCType.UserCreated)
                            {
                                if (previousTrueCprCompression.HasValue &&
                                    emulCompressionTime - previousTrueCprCompressionTime <
                                    trueCprCompressionTime - emulCompressionTime &&
                                    emulCompressionTime - previousTrueCprCompressionTime <=
                                    trueCprTimingTolerance)
                                {
                                    compressionsToDelete.Add(previousTrueCprCompression.Value);
                                }
                                else if (trueCprCompressionTime - emulCompressionTime <= trueCprTimingTolerance)
                                {
                                    compressionsToDelete.Add(trueCprCompression);
                                }
                            }
                            else
                            {
                                // A CDAC-generated event that conflicts is dropped. The index is
                                // decremented so that the for loop's increment lands on the item
                                // that moved into this slot.
                                emulCompressionIndexes.RemoveAt(emulCompressionEnumeratorIndex);
                                emulCompressionEnumeratorIndex--;
                            }
                        }

                        // The sensor enumerator is left on this compression, so the next emulated
                        // event is compared against it again.
                        break;
                    }
                }

                // remove additional true CPR compressions
                foreach (Compression compression in compressionsToDelete)
                {
                    compressions.Remove(compression);
                }

                // The emulated events that survive are added with their sample-mapped device time,
                // and typed by their C-event type.
                compressions.AddRange(from emulCompressionIndex in emulCompressionIndexes
                                      select new Compression(
                                          CVDACResult.SampleNumberToDeviceTime(emulCompressionIndex, true),
                                          CVDACResult.CPRSamplePoints[emulCompressionIndex].ExtractEventCType() == CPREventCType.UserCreated
                                              ? CompressionType.UserCreated
                                              : CompressionType.CDACGenerated));
            }

            var sortedCompressionList = new SortedList<DateTime, Compression>(compressions.Count);
            foreach (Compression compression in compressions)
            {
                // Keys must be unique: SortedList.Add throws ArgumentException if two compressions
                // share a device time.
                sortedCompressionList.Add(compression.DeviceTime, compression);
            }

            // Listening starts only once a list exists; any change to either source then discards
            // it through UnderlyingCompressionsChanged.
            SubscribeUnderlyingCompressions();

            return sortedCompressionList;
        }

        private void SubscribeUnderlyingCompressions()
        {
            TrueCPRCompressions.ChangedDirect += UnderlyingCompressionsChanged;
            CVDACResult.CPRSamplePoints.ChangedDirect += UnderlyingCompressionsChanged;
        }

        private void UnsubscribeUnderlyingCompressions()
        {
            TrueCPRCompressions.ChangedDirect -= UnderlyingCompressionsChanged;
            CVDACResult.CPRSamplePoints.ChangedDirect -= UnderlyingCompressionsChanged;
        }

        private void UnderlyingCompressionsChanged(object sender, ChangedEventArgs e)
        {
            // Unsubscribing here means one rebuild causes one notification. GetCompressionList
            // subscribes again when the list is next built.
            UnsubscribeUnderlyingCompressions();
            _compressions = null;
            InvokeCompressionsChanged(ChangedEventArgs.Empty);
        }

        /// <summary>
        ///     Creates a deep copy of this instance.
        /// </summary>
        /// <param name="parentReportForCopy">Report entity that will become parent of the copy.</param>
        /// <returns>Fully independent copy of this instance.</returns>
        public ICPRDataEntity CreateCopy(IReportEntity parentReportForCopy)
        {
            // The setters in the initializer run on the copy, so the CDAC result is copied with
            // CreateCopy and the sensor list with CopyItems, both owned by the new entity. Reading
            // them from this instance may trigger their lazy creation.
            var copy = new CPRDataEntity(parentReportForCopy) {
                                                     CVDACResult = CVDACResult,
                                                     AreCPRPeriodsAnnotated = AreCPRPeriodsAnnotated,
                                                     AreAutoCreatedEventsAltered = AreAutoCreatedEventsAltered,
                                                     ByCPRPeriodComment = ByCPRPeriodComment,
                                                     TrueCPRCompressions = TrueCPRCompressions
                                                 };

            // The copy is marked dirty even though its values equal the source's.
            copy.MarkAsDirty();
            return copy;
        }

        #region ICPRDataEntity Members

        /// <summary>
        ///     Gets ParentReport
        /// </summary>
        public IReportEntity ParentReport { get; private set; }

        /// <summary>
        ///     Gets or sets CVDACResult
        /// </summary>
        public ICVDACResultEntity CVDACResult
        {
            get { return _cvdacResult.Value; }
            set
            {
                // Assigning the same instance does nothing. Any other value is copied under this
                // entity, so the caller's instance is never stored; a null value fails at
                // CreateCopy.
                if (ReferenceEquals(value, _cvdacResult.RawValue))
                {
                    return;
                }

                _cvdacResult.SetValue(value.CreateCopy(this));
                MarkAsDirty();
            }
        }

        /// <summary>
        ///     Gets or sets TrueCPRCompressions
        /// </summary>
        public ITrueCPRCompressionList TrueCPRCompressions
        {
            get { return _trueCPRCompressions.Value; }
            set
            {
                if (ReferenceEquals(value, _trueCPRCompressions.RawValue))
                {
                    return;
                }

                // The list is copied item by item under this entity, and the entity is marked
                // dirty.
                _trueCPRCompressions.SetValue(value.CopyItems(this));
                MarkAsDirty();
            }
        }

        /// <summary>
        ///     Gets or sets AreCPRPeriodsAnnotated
        /// </summary>
        public bool AreCPRPeriodsAnnotated
        {
            get { return _areCPRPeriodsAnnotated; }
            // The bool and comment setters go through ChangePrimaryProperty instead of assigning
            // the fields directly.
            set { ChangePrimaryProperty(ref _areCPRPeriodsAnnotated, value); }
        }

        /// <summary>
        ///     Gets or sets AreAutoCreatedEventsAltered
        /// </summary>
        public bool AreAutoCreatedEventsAltered
        {
            get { return _areAutoCreatedEventsAltered; }
            set { ChangePrimaryProperty(ref _areAutoCreatedEventsAltered, value); }
        }

        /// <summary>
        ///     Gets or sets ByCPRPeriodComment
        /// </summary>
        public string ByCPRPeriodComment
        {
            get { return _byCPRPeriodComment; }
            set { ChangePrimaryProperty(ref _byCPRPeriodComment, value); }
        }

        /// <summary>
        ///     Gets HasCVDACResult
        /// </summary>
        public bool HasCVDACResult
        {
            get { return ParentReport.Type.AllowsCVDACResult(); }
        }

        /// <summary>
        ///     Gets HasTrueCPRData
        /// </summary>
        public bool HasTrueCPRData
        {
            get
            {
                // Returns true if the report itself is a true CPR report or if any of its
                // secondary reports is one.
                return ParentReport.Type == ReportType.REPORT_TYPE_TRUE_CPR ||
                       ParentReport.SelectSecondaryReports(r => r.Type == ReportType.REPORT_TYPE_TRUE_CPR).Any();
            }
        }

        /// <summary>
        ///     Gets Compressions
        /// </summary>
        [ComVisible(false)]
        public IEnumerable<Compression> Compressions
        {
            // SortedList.Values comes in ascending key order, so compressions are listed by device
            // time.
            get { return SortedCompressionList.Values; }
        }

        /// <summary>
        ///     Gets ByMinuteStatistics
        /// </summary>
        public AlgorithmResult GetByMinuteStatistics(out ICPRStatisticsEntity statistics)
        {
            // The first read runs the by-minute factory from InitializeCache; later reads return
            // the stored tuple until the cache manager drops it.
            Tuple<AlgorithmResult, ICPRStatisticsEntity> result = _parentCaseBoundCache
                                                                           .Read<Tuple<AlgorithmResult, ICPRStatisticsEntity>>(CachedFieldIdByMinuteStatistics);
            statistics = result.Item2;
            return result.Item1;
        }

        /// <summary>
        ///     Gets ByPeriodStatistics
        /// </summary>
        public AlgorithmResult GetByPeriodStatistics(out ICPRStatisticsEntity statistics)
        {
            Tuple<AlgorithmResult, ICPRStatisticsEntity> result = _parentCaseBoundCache
                                                                           .Read<Tuple<AlgorithmResult, ICPRStatisticsEntity>>(CachedFieldIdByPeriodStatistics);
            statistics = result.Item2;
            return result.Item1;
        }

        /// <summary>
        ///     Gets CPRShockPauseStatistics
        /// </summary>
        public CPRShockPauseStatisticsEntity GetCPRShockPauseStatistics()
        {
            // Shock-pause statistics are built from this entity on the first read and cached under
            // their own key.
            return _parentCaseBoundCache.Read<CPRShockPauseStatisticsEntity>(CachedFieldIdCPRShockPauseStatistics);
        }

        /// <summary>
        ///     Add new C-event at specified device time.
        /// </summary>
        /// <param name="deviceTime">Device time of new C-event.</param>
        /// <returns>True if event was added and false if a compression already exists.</returns>
        public bool AddCompression(DateTime deviceTime)
        {
            // Handlers are detached so that this entity's own edits to the sensor list or sample
            // points do not discard the merged list it is updating in place. The finally block
            // reattaches them on every return and on exceptions. The merged list is built first, so
            // it does not already hold the compression added below.
            var compressions = SortedCompressionList;
            try {
                UnsubscribeUnderlyingCompressions();
            ITrueCPRCompressionEntity trueCprCompression;
            // A sensor compression at exactly this device time decides the outcome: if the user
            // had deleted it, it is restored; otherwise the call adds nothing.
            if (TrueCPRCompressions.GetCompressionByDeviceTime(deviceTime, out trueCprCompression))
            {
                if (trueCprCompression.DeletedByUser)
                {
                    trueCprCompression.DeletedByUser = false;
                    compressions.Add(trueCprCompression.DeviceTime, new Compression(trueCprCompression));
                    // The change event is raised by hand here because the source handlers are
                    // detached and cannot raise it.
                    InvokeCompressionsChanged(ChangedEventArgs.Empty);
                    return true;
                }

                // compression already exists
                return false;
            }

            // With no sensor compression there, the time is mapped to a sample number and a
            // C-event is requested; if AddEventC reports false, nothing changes.
            if (CVDACResult.CPRSamplePoints.AddEventC(CVDACResult.DeviceTimeToSampleNumber(deviceTime, true)))
            {
                compressions.Add(deviceTime, new Compression(deviceTime, CompressionType.UserCreated));
                InvokeCompressionsChanged(ChangedEventArgs.Empty);
                return true;
            }

            return false;
            } finally {
                SubscribeUnderlyingCompressions();
            }
        }

        /// <summary>
        ///     Remove C-event at specified device time.
        /// </summary>
        /// <param name="deviceTime">Device time of C-event to remove.</param>
        /// <returns>True if event was removed and false if no removable compression exists.</returns>
        public bool RemoveCompression(DateTime deviceTime)
        {
            // The handlers are detached for the same reason as in AddCompression, and the finally
            // block reattaches them.
            try {
                UnsubscribeUnderlyingCompressions();
            ITrueCPRCompressionEntity trueCprCompression;
            // A sensor compression that is still active is only flagged as deleted by the user; it
            // remains in the sensor list, and the next rebuild leaves it out.
            if (TrueCPRCompressions.GetCompressionByDeviceTime(deviceTime, out trueCprCompression) &&
                !trueCprCompression.DeletedByUser)
            {
                trueCprCompression.DeletedByUser = true;
                SortedCompressionList.Remove(trueCprCompression.DeviceTime);
                InvokeCompressionsChanged(ChangedEventArgs.Empty);
                return true;
            }

            // Otherwise the C-event at the mapped sample number is removed. If the time is not a
            // key, SortedList.Remove returns false without throwing.
            if (CVDACResult.CPRSamplePoints.RemoveCEvent(CVDACResult.DeviceTimeToSampleNumber(deviceTime, true)))
            {
                SortedCompressionList.Remove(deviceTime);
                InvokeCompressionsChanged(ChangedEventArgs.Empty);
                return true;
            }

            return false;
            } finally {
                SubscribeUnderlyingCompressions();
            }
        }

        public ISampleNumberList SelectSamplesWithCEvents()
        {
            // Every merged compression, sensor ones included, is mapped back to a sample number,
            // in ascending time order.
            List<int> indexes = Compressions.Select(
                compression => CVDACResult.DeviceTimeToSampleNumber(compression.DeviceTime, true)).ToList();
            return new SampleNumberList(CVDACResult.CPRSamplePoints, indexes);
        }

        #endregion


        #region Events

        /// <summary>
        ///     Indicates that compressions list has changed.
        /// </summary>
        public event EventHandler<ChangedEventArgs> CompressionsChanged
        {
            add { _compressionsChangedEvent.AddSubscriber(value); }
            remove { _compressionsChangedEvent.RemoveSubscriber(value); }
        }

        /// <summary>
        ///     Raises CompressionsChanged event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected void InvokeCompressionsChanged(ChangedEventArgs args)
        {
            _compressionsChangedEvent.RaiseEvent(args);
        }

        #endregion
    }
}
