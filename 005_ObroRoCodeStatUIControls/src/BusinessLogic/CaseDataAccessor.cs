using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.BusinessLogic
{
    /// <summary>
    /// Performs generalized data operations within the context of the source Case.
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    /// <remarks>
    /// This class is intended to be created once per analysis, providing cached access to non-thread-safe services.
    /// <para/>It's also disposable, because there are child objects that may be disposable.
    /// </remarks>
    public sealed class CaseDataAccessor : IDisposable
    {
        #region Private fields

        private readonly ICaseEntity _caseEntity;
        /// <summary>
        /// There is one cached instance per report entity in each map. This accessor owns the
        /// cached instances and disposes them in Dispose.
        /// </summary>
        private readonly Dictionary<IReportEntity, IReportEventSetEx> _reportEventSets;
        private readonly Dictionary<IReportEntity, WaveformAnnotationHelper> _waveformAnnotationHelpers;

        /// <summary>
        /// One lock guards both maps. GetWaveformAnnotationHelper calls GetReportEventSet while
        /// holding it, which works because a C# lock can be re-entered on the same thread.
        /// </summary>
        private readonly object _locker = new object();

        #endregion

        #region Public api

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public CaseDataAccessor(ICaseEntity caseEntity)
        {
            if (caseEntity == null) throw new ArgumentNullException("caseEntity");

            _caseEntity = caseEntity;
            _reportEventSets = new Dictionary<IReportEntity, IReportEventSetEx>();
            _waveformAnnotationHelpers = new Dictionary<IReportEntity, WaveformAnnotationHelper>();
        }

        /// <summary>
        /// Releases any resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            lock (_locker)
            {
                // Both maps are cleared, so later getter calls build new instances instead of
                // returning disposed ones.
                foreach (IReportEventSetEx reportEvents in _reportEventSets.Values) reportEvents.Dispose();
                _reportEventSets.Clear();

                foreach (WaveformAnnotationHelper helper in _waveformAnnotationHelpers.Values) helper.Dispose();
                _waveformAnnotationHelpers.Clear();
            }
        }

        /// <summary>
        /// Gets the case associated with this instance.
        /// </summary>
        public ICaseEntity CaseEntity { get { return _caseEntity; } }

        /// <summary>
        /// Gets an object used to support adding waveform annotation to a given report.
        /// </summary>
        /// <param name="report">The report.</param>
        public WaveformAnnotationHelper GetWaveformAnnotationHelper(IReportEntity report)
        {
            WaveformAnnotationHelper helper;

            lock (_locker)
            {
                if (!_waveformAnnotationHelpers.TryGetValue(report, out helper))
                {
                    // The helper wraps the cached event set of the same report, so the helper and
                    // direct callers share one event set.
                    helper = new WaveformAnnotationHelper(GetReportEventSet(report));
                    _waveformAnnotationHelpers.Add(report, helper);
                }
            }

            return helper;
        }

        /// <summary>
        /// Gets the cached instance (or creates one) of a report's event set.
        /// </summary>
        /// <remarks>
        /// The cached instances need to be disposed.
        /// </remarks>
        public IReportEventSetEx GetReportEventSet(IReportEntity report)
        {
            IReportEventSetEx reportEvents;

            lock (_locker)
            {
                if (!_reportEventSets.TryGetValue(report, out reportEvents))
                {
                    reportEvents = new ReportEventSetEx(report);
                    _reportEventSets.Add(report, reportEvents);
                }
            }

            return reportEvents;
        }

        /// <summary>
        /// Deletes a case-bound or report-bound case event.
        /// </summary>
        public void DeleteCaseEvent(ICaseEventEntity eventToDelete)
        {
            // Events bound to a single report are deleted through that report's waveform helper.
            // All other events are removed straight from the parent case.
            IReportEntity boundReport = eventToDelete.GetSingleBoundReport();

            if (boundReport != null)
            {
                GetWaveformAnnotationHelper(boundReport).DeleteCaseEvent(eventToDelete);
            }
            else
            {
                eventToDelete.ParentCase.Events.Delete(eventToDelete);
            }
        }

        /// <summary>
        /// Deletes an incident event.
        /// </summary>
        public void DeleteIncidentEvent(IIncidentEventEntity eventToDelete)
        {
            eventToDelete.ParentIncident.IncidentEvents.Delete(eventToDelete);
        }

        #endregion
    }
}
