/*
 * Computes, for each shock in a report, the time of the nearest CPR or ROSC interval boundary
 * before it and after it. The constructor runs the calculation once and stores the results in
 * StatisticsItems. Start/stop, CPR and ROSC intervals are built from the report's active events.
 * CPR and ROSC intervals are clipped to the start/stop intervals. Shock events are then walked in
 * order alongside both interval sequences, which are assumed to be time-ordered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BF342633-118C-48EF-9AD4-6CB760E07EB7")]
    [ProgId("RS10v1CsDataModel.CPRShockPauseStatisticsEntity")]
    [ComDefaultInterface(typeof(ObroRo.CodeStatDataModel.Entities.Abstract.ICPRShockPauseStatisticsEntity))]
    public class CPRShockPauseStatisticsEntity : Entity, ICPRShockPauseStatisticsEntity
    {
        public CPRShockPauseStatisticsEntity(ICPRDataEntity parentCprData) : base(parentCprData.RepositorySession)
        {
            ParentCPRData = parentCprData;
            
            // Statistics are computed eagerly here, so the parent CPR data and its report must
            // already be usable when the entity is constructed.
            this.StatisticsItems = new CPRShockPauseStatisticsItemsList(parentCprData, CalculateStatistics(parentCprData.ParentReport).ToArray());
        }
        
        public ICPRDataEntity ParentCPRData { get; private set; }

        public ICPRShockPauseStatisticsItemsList StatisticsItems { get; private set; }
        
        private IEnumerable<ICPRShockPauseStatisticsItemEntity> CalculateStatistics(IReportEntity report)
        {
            // The result is forced with ToArray before the using block ends, because the CPR and
            // ROSC interval sequences are lazy and read the event set only when enumerated.
            using (var events = new ReportEventSetEx(report))
            {
                // Materialized because both IntersectIntervals calls enumerate the start/stop
                // intervals separately.
                var startStopIntervals = SelectStartStopIntervals(events).ToArray();
                var cprIntervals = SelectCprIntervals(events, startStopIntervals);
                var roscIntervals = SelectRoscIntervals(events, startStopIntervals);

                // Only shocks with a device time are kept, since SelectShocks and ProcessInterval
                // read DeviceTime.Value without a check.
                var shocks = events.SelectActiveEventsWithCPRMeaning()
                    .Select(e => new{e, cprMeaning = e.GetCPRMeaning()})
                    .Where(b => b.e.DeviceTime.HasValue
                                && (b.cprMeaning == EventCPRMeaning.Shock || b.cprMeaning == EventCPRMeaning.UserEnteredShock))
                                .Select(b => b.e);

                return SelectShocks(shocks, cprIntervals, roscIntervals).ToArray();
            }
        }

        /// <summary>
        /// Single forward pass: each interval enumerator only advances, so shocks must arrive in
        /// time order for the matching to hold.
        /// </summary>
        private IEnumerable<ICPRShockPauseStatisticsItemEntity> SelectShocks(IEnumerable<ICaseEventEntity> shocks,
            IEnumerable<TimeInterval> cprIntervals, IEnumerable<TimeInterval> roscIntervals)
        {
            var cprEnum = cprIntervals.GetEnumerator();
            var roscEnum = roscIntervals.GetEnumerator();
            TimeInterval? currentCpr = GetNextNullable(cprEnum);
            TimeInterval? currentRosc = GetNextNullable(roscEnum);

            var shockEnum = shocks.GetEnumerator();
            var currentShock = GetNext(shockEnum);

            while (currentShock != null)
            {
                DateTime? preShock = null;
                DateTime? postShock = null;

                // CPR and ROSC share preShock and postShock, so the result is the latest end and
                // earliest start across both kinds.
                ProcessInterval(currentShock, cprEnum, ref currentCpr, ref preShock, ref postShock);
                ProcessInterval(currentShock, roscEnum, ref currentRosc, ref preShock, ref postShock);
                
                var nextShock = GetNext(shockEnum);
                if(nextShock != null)
                {
                    var nextTime = nextShock.DeviceTime.Value;
                    // A post-shock boundary that falls after the next shock is dropped. For
                    // example, with a shock at 10:00:30, the next shock at 10:00:50 and the next
                    // CPR start at 10:01:00, postShock becomes null.
                    if(postShock != null && nextTime < postShock.Value)
                        postShock = null;
                }

                yield return new CPRShockPauseStatisticsItemEntity(this, currentShock, preShock, postShock);
                
                currentShock = nextShock;
            }
        }

        private static void ProcessInterval(ICaseEventEntity currentShock, IEnumerator<TimeInterval> intervalEnum, ref TimeInterval? currentInterval, ref DateTime? preShock, ref DateTime? postShock)
        {
            // Skips intervals that ended strictly before the shock, keeping the latest end as
            // preShock. For example, with CPR [10:00-10:02] and [10:03-10:05] and a shock at
            // 10:02:30, preShock becomes 10:02 and [10:03-10:05] becomes current.
            while (currentInterval != null && currentInterval.Value.EndTime < currentShock.DeviceTime.Value)
            {
                if (preShock == null || currentInterval.Value.EndTime > preShock)
                    preShock = currentInterval.Value.EndTime;

                currentInterval = GetNextNullable(intervalEnum);
            }

            // The first interval not yet ended gives the candidate post-shock time; an earlier
            // candidate already set is kept.
            if (currentInterval != null && (postShock == null || currentInterval.Value.StartTime < postShock))
                postShock = currentInterval.Value.StartTime;
            
            // A shock inside an interval has no pause on either side, so both times collapse to
            // the shock time.
            if (currentInterval != null && currentInterval.Value.Contains(currentShock.DeviceTime.Value))
            {
                preShock = postShock = (DateTime?)currentShock.DeviceTime;
            }
        }

        private static TValue? GetNextNullable<TValue>(IEnumerator<TValue> enumerator) where TValue : struct 
        {
            // Returns null once the enumerator is exhausted, which callers use as the
            // end-of-sequence marker.
            return !enumerator.MoveNext()
                ? null
                : enumerator.Current as TValue?;
        }

        private static TValue GetNext<TValue>(IEnumerator<TValue> enumerator) where TValue : class
        {
            // Reference-type counterpart of GetNextNullable, returning null at the end.
            return !enumerator.MoveNext()
                ? null
                : enumerator.Current;
        }

        private static IEnumerable<TimeInterval> SelectStartStopIntervals(ReportEventSetEx events)
        {
            return SelectIntervals(events, EventCPRMeaning.Start, EventCPRMeaning.Stop, true);
        }

        private static IEnumerable<TimeInterval> SelectRoscIntervals(ReportEventSetEx events, IEnumerable<TimeInterval> startStopIntervals)
        {
            var intervals = SelectIntervals(events, EventCPRMeaning.ROSC, EventCPRMeaning.EndROSC, false);
            return IntersectIntervals(intervals, startStopIntervals);
        }

        private static IEnumerable<TimeInterval> SelectCprIntervals(ReportEventSetEx events, IEnumerable<TimeInterval> startStopIntervals)
        {
            var intervals = SelectIntervals(events, EventCPRMeaning.CPRPeriodStart, EventCPRMeaning.CPRPeriodStop, false);
            return IntersectIntervals(intervals, startStopIntervals);
        }

        /// <summary>
        /// Pairs each stop with the most recent unmatched start. A later start replaces an earlier
        /// pending one. A stop with no pending start yields an interval beginning at
        /// DateTime.MinValue.
        /// </summary>
        private static IEnumerable<TimeInterval> SelectIntervals(ReportEventSetEx events, EventCPRMeaning start, EventCPRMeaning stop, bool createDefaultInterval)
        {
            ICaseEventEntity preStart = null;

            foreach (var ev in events.SelectActiveEventsWithCPRMeaning())
            {
                if (ev.GetCPRMeaning() == stop)
                {
                    yield return CreateInterval(preStart, ev);
                    preStart = null;
                }
                else if (ev.GetCPRMeaning() == start)
                {
                    preStart = ev;
                }
                
            }

            // No start is pending at the end. Only start/stop selection asks for an extra
            // MinValue-to-MaxValue interval here.
            if(preStart == null)
            {
                if (createDefaultInterval)
                    yield return CreateInterval(null, null);
            }
            else if (preStart.GetCPRMeaning() == start)
            {
                // A trailing start without a stop stays open until DateTime.MaxValue.
                yield return CreateInterval(preStart, null);
            }
        }

        private static TimeInterval CreateInterval(ICaseEventEntity startEvent, ICaseEventEntity stopEvent)
        {
            // Missing events or device times widen the interval to DateTime.MinValue or
            // DateTime.MaxValue.
            DateTime startTime = startEvent != null && startEvent.DeviceTime.HasValue
                ? startEvent.DeviceTime.Value
                : DateTime.MinValue;

            DateTime stopTime = stopEvent != null && stopEvent.DeviceTime.HasValue
                ? stopEvent.DeviceTime.Value
                : DateTime.MaxValue;

            return new TimeInterval(startTime, stopTime - startTime);
        }

        /// <summary>
        /// Sweeps two time-ordered interval lists like a merge, yielding each overlapping pair's
        /// intersection.
        /// </summary>
        private static IEnumerable<TimeInterval> IntersectIntervals(IEnumerable<TimeInterval> intervals1,
            IEnumerable<TimeInterval> intervals2)
        {
            var e1 = intervals1.GetEnumerator();
            var e2 = intervals2.GetEnumerator();

            // The non-short-circuit | advances both enumerators; an empty input yields nothing.
            if(!e1.MoveNext() | !e2.MoveNext())
                yield break;

            while(true)
            {
                var intersection = e1.Current.FindIntersection(e2.Current);
                if(intersection != null)
                    yield return intersection.Value;

                // The interval ending first cannot overlap anything later in the other list, so it
                // is advanced. On equal ends, e2 advances. For example, with A=[1-5] and
                // B=[2-3],[4-8], the sweep yields [2-3] and then [4-5], then stops when A runs
                // out.
                var finishedInterval = e1.Current.EndTime < e2.Current.EndTime
                    ? e1
                    : e2;

                if(!finishedInterval.MoveNext())
                    yield break;
            }
        }
    }
}
