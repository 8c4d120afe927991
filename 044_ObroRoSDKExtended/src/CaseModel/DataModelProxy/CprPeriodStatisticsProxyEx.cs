/*
 * Extends CPR period statistics with the case events that start and stop the period. The
 * constructor resolves both events once. It looks up the entity's start and stop runtime ids among
 * the events bound to the report and keeps them as extended event proxies.
 */
namespace ObroRo.SDK.Extended.CaseModel.DataModelProxy {
    #region

    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Structures;
    using ObroRo.SDK.CaseModel.DataModelProxy;
    using ObroRo.SDK.CPR.Statistics;

    #endregion

    internal class CprPeriodStatisticsProxyEx : CprPeriodStatisticsProxy, ICprPeriodStatisticsEx {

        #region Fields

        private readonly ICaseEventEx _periodStartEvent;
        private readonly ICaseEventEx _periodStopEvent;

        #endregion

        #region `Ctors

        public CprPeriodStatisticsProxyEx(CprPeriodStatisticsProxy proxy) : base(proxy.Report, proxy.Entity) {
            var startEventEntityReference = new ReferencingEntityId(proxy.Entity.StartEventRuntimeId);
            var stopEventEntityReference = new ReferencingEntityId(proxy.Entity.StopEventRuntimeId);
            // This cast throws InvalidCastException if SelectBoundEvents returns any type other
            // than CaseEventListProxy, which ById requires.
            var events = (CaseEventListProxy) proxy.Report.SelectBoundEvents();
            // An empty id leaves the field null, so PeriodStartEvent and PeriodStopEvent can each
            // return null.
            if (!startEventEntityReference.IsEmpty()) {
                _periodStartEvent = events.ById(startEventEntityReference).ToExtendedEntity();
            }
            if (!stopEventEntityReference.IsEmpty()) {
                _periodStopEvent = events.ById(stopEventEntityReference).ToExtendedEntity();
            }
        }

        #endregion

        #region Implementation of ICprPeriodStatisticsEx

        public ICaseEventEx PeriodStartEvent {
            get { return _periodStartEvent; }
        }

        public ICaseEventEx PeriodStopEvent {
            get { return _periodStopEvent; }
        }

        #endregion
    }
}
