namespace ObroRo.CodeStatDataModel.Entities
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.BusinessLogic;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Utils;
    using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
    using ObroRo.Interop.CprAnalysis;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    /// CPR and compression statistics entity.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("RS10v1CsDataModel.CPRStatisticsEntity")]
    [Guid("48E9455B-9445-46D1-8025-7974AFCA3A7C")]
    [ComDefaultInterface(typeof(ICPRStatisticsEntity))]
    public class CPRStatisticsEntity : Entity, ICPRStatisticsEntity
    {
        private readonly ICPRDataEntity parentCprData;
        private readonly ICaseEventEntity activeInitialRhythmEvent;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentCprData">Parent CPR data to the statistics.</param>
        /// <param name="activeInitialRhythmEvent">Active Initial Rhythm Event.</param>
        protected CPRStatisticsEntity(ICPRDataEntity parentCprData, ICaseEventEntity activeInitialRhythmEvent)
            : base(parentCprData.RepositorySession)
        {
            this.parentCprData = parentCprData;
            this.activeInitialRhythmEvent = activeInitialRhythmEvent;
        }

        /// <summary>
        /// Tries calculating CPR and compression statistics.
        /// </summary>
        /// <param name="parentCprData">The CPR data to calculate statistics for.</param>
        /// <param name="statisticsType">The statistics type.</param>
        /// <param name="byPeriodStatisticsCalculationMode">Time period statistics calculation mode.</param>
        /// <param name="statistics">After the call, contains the statistics entity if the calculation succeded, or null if it failed.</param>
        /// <returns>A value from the <see cref="CPRAlgorithmResult"/> enumeration indicating success or failure.</returns>
        /// <exception cref="ArgumentNullException">One or more of the arguments is null.</exception>
        public static CPRAlgorithmResult TryCalculate(ICPRDataEntity parentCprData, CPRReportType statisticsType, CPRReportViewMode byPeriodStatisticsCalculationMode, out CPRStatisticsEntity statistics)
        {
            // Checked before any work, so a null argument fails without running the algorithm.
            if (parentCprData == null)
            {
                throw new ArgumentNullException("parentCprData");
            }

            // Try to calculate statistics by using the statistics algorithm via the CPR algorithms business logic method
            ICprStatisticsIntervals statisticsIntervals;
            ICprEvents cprEvents;
            int statisticalAnalysisAlgorithmVersion;
            double cprPauseThresholdTimeSec;
            double compressionPauseThresholdTimeSec;
            double minCumulativeCPROrCompressionTimeSec;
            int minSequentialCompressions;
            // The algorithm also reports, through out parameters, the intervals, events, algorithm
            // version and settings it used. They are used only when the result is Success.
            CPRAlgorithmResult algorithmResult = CPRAlgorithms.CalculateStatistics(
                parentCprData.ParentReport, 
                statisticsType,
                byPeriodStatisticsCalculationMode,
                out statisticsIntervals, 
                out cprEvents, 
                out statisticalAnalysisAlgorithmVersion,
                out cprPauseThresholdTimeSec, 
                out compressionPauseThresholdTimeSec, 
                out minCumulativeCPROrCompressionTimeSec,
                out minSequentialCompressions);

            // If calculation failed, return the result immediately
            if (algorithmResult != CPRAlgorithmResult.Succeeded)
            {
                // On failure the out parameter is null, and the algorithm's result is passed
                // through unchanged.
                statistics = null;
                return algorithmResult;
            }

            // Fetch the initial rhythm event
            ICaseEventList caseEvents = parentCprData.ParentReport.SelectBoundEvents();
            // ToArray enumerates the events once for both lookups below. The last human-created
            // initial rhythm event is preferred, then the last one of any kind. With none, the
            // active event is null and both initial rhythm times report no value.
            ICaseEventEntity[] initialRhythmEvents = caseEvents
                .Where(e => e.GetCPRMeaning() == EventCPRMeaning.InitialRhythm)
                .ToArray();
            
            // Try to get the initial rhythm from a human-created event first, and if it does not exist,
            // then use the device event's initial rhythm
            ICaseEventEntity activeInitialRhythmEvent = initialRhythmEvents.LastOrDefault(e => !e.Template.IsDeviceEvent)
                ?? initialRhythmEvents.LastOrDefault();

            string deviceConfigurationString;
            // The using block disposes the device reference once the configuration string is read,
            // including when reading throws.
            using (var deviceEpisodeReferenceAdapter = parentCprData.ParentReport.CreateDeviceEpisodeReference())
            {
                // A missing device reference is reported as UnexpectedCVDACError with no
                // statistics, even though the algorithm itself succeeded.
                if (deviceEpisodeReferenceAdapter == null)
                {
                    statistics = null;
                    return CPRAlgorithmResult.UnexpectedCVDACError;
                }

                deviceConfigurationString = deviceEpisodeReferenceAdapter.Value.Device().Configuration().ConfigString;
            }

            // Create the statistics entity from the data
            statistics = new CPRStatisticsEntity(parentCprData, activeInitialRhythmEvent)
                             {
                                 StatisticsType = statisticsType,
                                 ByPeriodStatisticsCalculationMode = (statisticsType == CPRReportType.ByPeriod)
                                     ? byPeriodStatisticsCalculationMode
                                     : CPRReportViewMode.Auto,
                                 IsCPRDataEdited = parentCprData.CVDACResult.CPRSamplePoints.IsEditedByUser()
                                     || parentCprData.AreAutoCreatedEventsAltered
                                     || caseEvents.Any(IsCPREventCreatedOrChangedByUser)
                                     || parentCprData.TrueCPRCompressions.IsEditedByUser(),
                                 DeviceConfigurationString = deviceConfigurationString,
                                 StatisticsIntervals = statisticsIntervals,
                                 CPREvents = cprEvents,
                                 StatisticalAnalysisAlgorithmVersion = statisticalAnalysisAlgorithmVersion
                             };

            // The settings need the statistics instance as their parent, so they are created after
            // it and assigned separately. The values are the ones the algorithm reported using.
            var statisticsSettings = new SACSettingsEntity(
                statistics,
                cprPauseThresholdTimeSec,
                compressionPauseThresholdTimeSec,
                minCumulativeCPROrCompressionTimeSec,
                minSequentialCompressions);
            statistics.SACSettings = statisticsSettings;
            
            // At this point the result is always Success.
            return algorithmResult;
        }

        /// <summary>
        /// Checks if the case event has been created or changed by the user.
        /// </summary>
        /// <param name="caseEvent">The case event.</param>
        /// <returns>True if the case event has been created or changed by the user, and false otherwise.</returns>
        private static bool IsCPREventCreatedOrChangedByUser(ICaseEventEntity caseEvent)
        {
            // None never counts as a user change. Disabled always counts, even on a device event.
            var cprMeaning = caseEvent.GetCPRMeaning();
            switch (cprMeaning)
            {
                case EventCPRMeaning.None:
                    return false;
                
                case EventCPRMeaning.Disabled:
                    return true;
            }

            // For every other meaning, device events never count.
            if (caseEvent.Template.IsDeviceEvent)
            {
                return false;
            }

            // A human-created event counts unless it carries the CPR time interval value set to
            // true. A missing value defaults to false, so such an event counts as edited.
            return !caseEvent.GetBooleanEventValueOrDefault(CPRAlgorithms.CprTimeIntervalEventValue, false);
        }

        /// <summary>
        /// The parent CPR data.
        /// </summary>
        public ICPRDataEntity ParentCPRData
        {
            get
            {
                return this.parentCprData;
            }
        }   

        /// <summary>
        /// Gets the CPR report type of the statistics (determines which time interval is being calculated).
        /// </summary>
        public CPRReportType StatisticsType { get; private set; }

        /// <summary>
        /// Gets the mode by which time period CPR statistics are calculated, or <see cref="CPRReportViewMode.Auto"/>
        /// if the report type is not <see cref="CPRReportType.ByPeriod"/>.
        /// </summary>
        public CPRReportViewMode ByPeriodStatisticsCalculationMode { get; private set; }

        /// <summary>
        /// Determines if the CPR data behind the statistics has been edited.
        /// This flag is set if at least one of the following conditions is true: 
        /// a) The CPR sample points are edited by the user.
        /// b) Any auto created event is altered.
        /// c) A CPR related case event is created or changed by the user.
        /// d) The true CPR compressions are edited by the user.
        /// </summary>
        public bool IsCPRDataEdited { get; private set; }

        /// <summary>
        /// Gets the device time of the parent report's active initial rhythm event, or a <see cref="ComNullableDateTime"/>
        /// instance without a valid value if the parent report does not have an initial rhythm event.
        /// </summary>
        public ComNullableDateTime InitialRhythmDeviceTime
        {
            get
            {
                // default(DateTime?) yields a wrapper with no value rather than a null reference,
                // so COM callers always receive an object.
                return this.activeInitialRhythmEvent != null
                    ? this.activeInitialRhythmEvent.DeviceTime
                    : new ComNullableDateTime(default(DateTime?));
            }
        }

        /// <summary>
        /// Gets the adjusted time of the parent report's active initial rhythm event, or a <see cref="ComNullableDateTime"/>
        /// instance without a valid value if the parent report does not have an initial rhythm event.
        /// </summary>
        public ComNullableDateTime InitialRhythmAdjustedTime
        {
            get
            {
                return this.activeInitialRhythmEvent != null
                    ? this.activeInitialRhythmEvent.AdjustedTime
                    : new ComNullableDateTime(default(DateTime?));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the initial rhythm is annotated by the user.
        /// </summary>
        public bool IsInitialRhythmAnnotatedByUser
        {
            // This is false when there is no initial rhythm event, and also when the active event
            // comes from a device template.
            get { return this.activeInitialRhythmEvent != null && !this.activeInitialRhythmEvent.Template.IsDeviceEvent; }
        }

        /// <summary>
        /// Gets the CPR and compression data statistics calculation version number.
        /// </summary>
        public int StatisticalAnalysisAlgorithmVersion { get; private set; }

        /// <summary>
        /// Gets a configuration string for the Lifepak device that the Clinical Data (statistics included) is from.
        /// </summary>
        public string DeviceConfigurationString { get; private set; }

        /// <summary>
        /// Gets the set of CPR events resulting from the statistics calculation.
        /// </summary>
        public ICprEvents CPREvents { get; private set; }

        /// <summary>
        /// Gets the statistics intervals collection resulting from the statistics calculation.
        /// </summary>
        public ICprStatisticsIntervals StatisticsIntervals { get; private set; }

        /// <summary>
        /// Gets the SAC settings from the CPR statistics calculation.
        /// </summary>
        public ISACSettingsEntity SACSettings { get; private set; }
    }
}
