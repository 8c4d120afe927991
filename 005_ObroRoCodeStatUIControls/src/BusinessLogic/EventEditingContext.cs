/*
 * Takes a snapshot of an event entity's device time, CPR meaning, owning record id, report
 * bindings and one boolean event value, then lets the editing session end at most once, by cancel
 * or by complete. Completing can replace the entity. Before it raises EditingCompleted, it checks
 * that the owning record id and the set of report bindings still match the snapshot, and throws if
 * they differ. Any cancel or complete after the session has ended throws
 * InvalidOperationException. The Initial* properties expose the snapshot so callers can compare it
 * with the edited entity.
 */
namespace ObroRo.CodeStat.UI.Controls.BusinessLogic
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using CodeStatDataModel.Entities.Abstract;
    using CodeStatDataModel.Entities.Enumerations;
    using CodeStatDataModel.Entities.Structures;
    using Resources;

    public sealed class EventEditingContext
    {
        private readonly WaveformAnnotationHelper _waveformAnnotationHelper;
        private readonly DateTime? _initialDeviceTime;
        private readonly EventCPRMeaning _initialCPRMeaning;
        private readonly ICaseEventEntity _initialStopCPREventOfAffectedPeriod;
        private readonly ReferencingEntityId _initialOwningDPRId;
        private readonly ReferencingEntityId[] _initialBoundReportIds;
        private readonly bool _initialIsAutoCreated;
        private ICaseEventEntity _eventEntity;
        private bool _isFinished;

        //Constructors

        public EventEditingContext(
            WaveformAnnotationHelper waveformAnnotationHelper,
            ICaseEventEntity eventEntity,
            ICaseEventEntity initialStopCPREventOfAffectedPeriod)
        {
            if (waveformAnnotationHelper == null)
                throw new ArgumentNullException("waveformAnnotationHelper");
            if (eventEntity == null)
                throw new ArgumentNullException("eventEntity");

            _waveformAnnotationHelper = waveformAnnotationHelper;
            _eventEntity = eventEntity;
            // This value is not null-checked, so it may be null.
            _initialStopCPREventOfAffectedPeriod = initialStopCPREventOfAffectedPeriod;
            _initialDeviceTime = _eventEntity.DeviceTime;
            _initialCPRMeaning = _eventEntity.GetCPRMeaning();
            _initialOwningDPRId = _eventEntity.DevicePatientRecordId;
            // ToArray copies the bindings into a new array, so later changes to the entity's
            // collection do not alter this snapshot.
            _initialBoundReportIds = _eventEntity.ReportBindings.ToArray();
            // If the entity has no such value, false is stored.
            _initialIsAutoCreated = _eventEntity.GetBooleanEventValueOrDefault(ObroRo.Interop.LifenetInterfaceDefs.EventValue.Boolean0505, false);
        }
        
        //Events
        public event EventHandler EditingCanceled;

        private void InvokeEditingCanceled()
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot cause a NullReferenceException.
            var @event = EditingCanceled;
            if (@event != null)
                @event(this, EventArgs.Empty);
        }

        public event EventHandler EditingCompleted;

        private void InvokeEditingCompleted()
        {
            var @event = EditingCompleted;
            if (@event != null)
                @event(this, EventArgs.Empty);
        }

        //Methods
        public void CancelEditing()
        {
            if (!_isFinished)
            {
                // The event is raised before the flag is set, so a handler that throws leaves the
                // session unfinished.
                InvokeEditingCanceled();
                _isFinished = true;
            }
            else
                throw new InvalidOperationException();
        }

        public void CompleteEditing()
        {
            if (!_isFinished)
            {
                // If this check throws, _isFinished stays false and the session can still be
                // cancelled or completed again.
                EnsureReportBindingsNotChanged();

                InvokeEditingCompleted();
                _isFinished = true;
            }
            else
                throw new InvalidOperationException();
        }

        public void CompleteEditing(ICaseEventEntity eventEntity)
        {
            if (eventEntity == null)
                throw new ArgumentNullException("eventEntity");

            // The replacement is stored before the check, so the check compares the new entity
            // against the snapshot, and the replacement is kept even if the check throws.
            _eventEntity = eventEntity;
            CompleteEditing();
        }

        private void EnsureReportBindingsNotChanged()
        {
            // SetEquals ignores order and duplicates. Initial [A, B] against current [B, A]
            // passes. Initial [A, B] against current [A] throws.
            if (_initialOwningDPRId != _eventEntity.DevicePatientRecordId ||
                !new HashSet<ReferencingEntityId>(_initialBoundReportIds).SetEquals(_eventEntity.ReportBindings))
            {
                throw new InvalidOperationException(NonLocalizableBusinessLogicStrings.ReportBindingsOfEditingEventShoulNotBeChangedError);
            }
        }
     
        //Properties
        public WaveformAnnotationHelper WaveformAnnotationHelper { get { return _waveformAnnotationHelper; } }
        public ICaseEventEntity EventEntity { get { return _eventEntity; } }
        public DateTime? InitialDeviceTime { get { return _initialDeviceTime; } }
        public EventCPRMeaning InitialCPRMeaning { get { return _initialCPRMeaning; } }
        public ICaseEventEntity InitialStopCPREventOfAffectedPeriod { get { return _initialStopCPREventOfAffectedPeriod; } }
        public bool InitialIsAutoCreated { get { return _initialIsAutoCreated; } }
    }
}
