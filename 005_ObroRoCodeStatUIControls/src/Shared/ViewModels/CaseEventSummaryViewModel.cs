/*
 * Presents one case event in event summary lists. It exposes the event's label, note, vital sign
 * texts and classification flags, answers report-binding questions, and deletes the event through
 * a case data accessor. It also tracks the device patient record that owns the event. It
 * subscribes to that record's Changed event so the adjusted event time is recomputed when the
 * record changes, and moves the subscription whenever the event's owner changes. Most properties
 * are tagged as depending on the event's internal revision, so one revision change refreshes them
 * all together. Dispose removes the subscription before the base class disposes.
 */
using System;
using System.Linq;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public class CaseEventSummaryViewModel : EventSummaryViewModel
    {
        /// <summary>
        /// Never null after construction. Every property and override reads the event through this
        /// field.
        /// </summary>
        private readonly ICaseEventEntity _eventEntity;
        /// <summary>
        /// The record currently subscribed to, or null when the event has no owning record. It is
        /// kept so the handler is removed from the same instance it was added to, even after the
        /// event has moved to another owner.
        /// </summary>
        private IDevicePatientRecordEntity _owningDprEntity;

        /// <summary>
        /// The base constructor receives the entity before the null check runs. UpdateOwningDpr
        /// both sets the initial adjusted time and attaches the handler to the current owner.
        /// </summary>
        public CaseEventSummaryViewModel(ICaseEventEntity eventEntity) : base(eventEntity)
        {
            if (eventEntity == null)
            {
                throw new ArgumentNullException("eventEntity");
            }

            _eventEntity = eventEntity;
            UpdateOwningDpr();
        }

        /// <summary>
        /// Any change raised by the owning record can affect the event's adjusted time, so that
        /// time is read again from the entity.
        /// </summary>
        private void OwningDprEntity_OnChanged(object sender, ChangedEventArgs e)
        {
            UpdateAdjustedTime();
        }

        /// <summary>
        /// Called by the base when the event entity changes. Because the owner may have changed as
        /// well, the time and the subscription are both checked again.
        /// </summary>
        protected override void OnEventEntityChanged()
        {
            UpdateOwningDpr();
        }

        private void UpdateOwningDpr()
        {
            // Always update when _eventEntity changes,
            // because the actual time could have changed
            UpdateAdjustedTime();

            IDevicePatientRecordEntity newOwner = _eventEntity.FindOwningDevicePatientRecord();
            // If the owner is the same, or both owners are null, the existing subscription is
            // kept. This way the handler is never attached twice to one record.
            if (ReferenceEquals(_owningDprEntity, newOwner))
            {
                return;
            }
            
            // Detaches from the old owner first. Otherwise that record would still hold a
            // reference to this view model and keep calling it after the event has moved.
            if (_owningDprEntity != null)
            {
                _owningDprEntity.Changed -= OwningDprEntity_OnChanged;
            }
            
            _owningDprEntity = newOwner;
            
            if (_owningDprEntity != null)
            {
                _owningDprEntity.Changed += OwningDprEntity_OnChanged;
            }
        }

        private void UpdateAdjustedTime()
        {
            AdjustedEventTime = _eventEntity.AdjustedTime;
        }

        /// <summary>
        /// IsDisposed makes repeated calls do nothing. The finally block ensures base disposal runs
        /// even if detaching throws. The handler is detached only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }
            
            try
            {
                if (disposing && _owningDprEntity != null)
                {
                    _owningDprEntity.Changed -= OwningDprEntity_OnChanged;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region EventSummaryViewModel overrides

        /// <summary>
        /// Throws on a null accessor; the accessor itself deletes the wrapped event.
        /// </summary>
        public override void DeleteEvent(CaseDataAccessor caseAccessor)
        {
            if (caseAccessor == null)
            {
                throw new ArgumentNullException("caseAccessor");
            }
            caseAccessor.DeleteCaseEvent(_eventEntity);
        }

        /// <summary>
        /// The direct binding is checked first, so the secondary reports are enumerated only when
        /// that check fails.
        /// </summary>
        public override bool IsBoundToReportOrSubreport(IReportEntity report)
        {
            // The subreports of a combined report are its secondary reports.
            return _eventEntity.IsBoundToReport(report) || report.SelectSecondaryReports().Any(_eventEntity.IsBoundToReport);
        }

        public override bool IsPrimaryEventOfReport(IReportEntity report)
        {
            return _eventEntity.IsPrimaryEventOfReport(report);
        }

        /// <summary>
        /// Converts the event's time into the given report's device time through TimeHelper. The
        /// result is nullable.
        /// </summary>
        public override DateTime? AdjustedTimeToReportDeviceTime(IReportEntity report)
        {
            return TimeHelper.EventDeviceTimeToReportDeviceTime(_eventEntity, report);
        }

        #endregion

        public ICaseEventEntity EventEntity
        {
            get
            {
                return _eventEntity;
            }
        }

        #region EventSummaryViewModel properties

        [DependsOnProperty("SelectedReport")]
        [DependsOnProperty("EventEntityInternalRevision")]
        public override bool IsBoundToSelectedReport
        {
            get
            {
                // By default, all events are bound, even the ones that are not attached to any report.
                // That's why - "events are by default bound to no report" is equavalent to "they are all bound"
                return SelectedReport == null || IsBoundToReportOrSubreport(SelectedReport);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override bool IsBoundToAnyReport
        {
            get
            {
                // Any binding counts, whatever report it points to, so an event with no bindings
                // reports false.
                return _eventEntity.ReportBindings.Count > 0;
            }
        }

        public override bool CanDelete
        {
            get
            {
                // Events whose template is a device event cannot be deleted. Only events added
                // from a non-device template can be.
                return !_eventEntity.Template.IsDeviceEvent;
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override bool IsCPRBehaviorDisabled
        {
            get
            {
                // True only when the event's CPR meaning is explicitly Disabled.
                return _eventEntity.GetCPRMeaning() == EventCPRMeaning.Disabled;
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string Label
        {
            get
            {
                return _eventEntity.GetFullSingleLineLabel();
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string Note
        {
            get
            {
                return _eventEntity.Note;
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override bool IsWaveformEvent
        {
            get
            {
                // The owner is looked up on every read, because binding ids are resolved through
                // that record's reports. Without an owner, the event counts as neither a waveform
                // event nor a true CPR event.
                IDevicePatientRecordEntity owningDpr = _eventEntity.FindOwningDevicePatientRecord();
                if (owningDpr == null)
                {
                    return false;
                }

                // True if at least one bound report is drawable and is not of the true CPR type.
                // For example, an event bound only to a true CPR report gives false.
                return _eventEntity.ReportBindings.Any(id =>
                {
                    ReportType reportType = owningDpr.Reports.ById(id).Type;
                    return reportType != ReportType.REPORT_TYPE_TRUE_CPR &&
                           reportType.IsDrawable();
                });
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override bool IsTrueCPREvent
        {
            get
            {
                IDevicePatientRecordEntity owningDpr = _eventEntity.FindOwningDevicePatientRecord();
                if (owningDpr == null)
                {
                    return false;
                }

                // The counterpart of IsWaveformEvent: true as soon as any bound report of the
                // owning record has the true CPR type.
                return _eventEntity.ReportBindings.Any(id => owningDpr.Reports.ById(id).Type == ReportType.REPORT_TYPE_TRUE_CPR);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override bool IsBiphasicShock
        {
            get
            {
                // Only shock events are checked for a waveform type. A shock event without a
                // waveform type value also gives false.
                if (_eventEntity.Type != EventType.Shock)
                {
                    return false;
                }

                IEventValueEntity value = _eventEntity.Values.ByType(EventValue.ShockWaveformType);
                if (value == null)
                {
                    return false;
                }

                ShockWaveformType shockType = value.ToEnum<ShockWaveformType>();

                // Only the two biphasic waveform kinds count; any other parsed waveform type gives
                // false.
                return shockType == ShockWaveformType.BiphasicTruncatedExponential ||
                       shockType == ShockWaveformType.BiphasicGervich;
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override bool IsRosettaAnalysis
        {
            get
            {
                return _eventEntity.Type.IsRosettaAnalysisEvent();
            }
        }

        /// <summary>
        /// Each vital sign text is built by the formatter from the event's own values and refreshes
        /// whenever the event revision changes.
        /// </summary>
        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignHR
        {
            get
            {
                return VitalGroupFormatter.FormatHRGroup(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignSpO2
        {
            get
            {
                return VitalGroupFormatter.FormatSpO2Group(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignSpCO
        {
            get
            {
                return VitalGroupFormatter.FormatSpCOGroup(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignSpMet
        {
            get
            {
                return VitalGroupFormatter.FormatSpMetGroup(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignEtCO2
        {
            get
            {
                return VitalGroupFormatter.FormatEtCO2Group(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignNIBP
        {
            get
            {
                return VitalGroupFormatter.FormatNIBPGroup(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignIP1
        {
            get
            {
                return VitalGroupFormatter.FormatIP1Group(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignIP2
        {
            get
            {
                return VitalGroupFormatter.FormatIP2Group(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignTemperature1
        {
            get
            {
                return VitalGroupFormatter.FormatTemperature1Group(_eventEntity);
            }
        }

        [DependsOnProperty("EventEntityInternalRevision")]
        public override string VitalSignTemperature2
        {
            get
            {
                return VitalGroupFormatter.FormatTemperature2Group(_eventEntity);
            }
        }

        #endregion

    }
}
