using System;
using System.Diagnostics.CodeAnalysis;

using ObroRo.CSS.ToolBox;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// Base class for EventSummaryViewModel
    /// </summary>
    public abstract class EventSummaryViewModel : ViewModelBase
    {
        #region Fields
        #region Private Readonly Fields.
        /// <summary>
        /// Event entity
        /// </summary>
        private readonly IWritableEntity _eventEntity;
        #endregion
        #region Private and Protected Fields.
        /// <summary>
        /// Flag stating if this event summary is active.
        /// An event summary is considered inactive if it has been deleted.
        /// </summary>
        private bool _isActive = true;

        /// <summary>
        /// The report this event is bound to.
        /// </summary>
        private IReportEntity _selectedReport;

        /// <summary>
        /// Current Event Time adjusted for offset and seconds offset.
        /// Only events occurring in reported times will have values.
        /// </summary>
        private DateTime? _adjustedEventTime;

        /// <summary>
        /// View model for time zero event. This is the view model of the
        /// event to which this view model should calculate elapsed times.
        /// </summary>
        private EventSummaryViewModel _timeZeroEvent;
        #endregion
        #endregion
        #region Events
        /// <summary>
        /// Raised when the adjusted event time of the time zero event changes.
        /// </summary>
        public event EventHandler AdjustedEventTimeChanged;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates and instance of the <see cref="EventSummaryViewModel"/> class;
        /// </summary>
        protected EventSummaryViewModel(IWritableEntity eventEntity)
        {
            // The constructor fails fast on a null entity because the subscription below and the
            // EventEntity and EventEntityInternalRevision members all read this field without
            // checking it.
            if (eventEntity == null)
            {
                throw new ArgumentNullException("eventEntity");
            }

            _eventEntity = eventEntity;
            // The entity keeps a reference to this view model through this handler until Dispose
            // removes it. Any new subscription here needs a matching removal there.
            _eventEntity.Changed += EventEntity_OnChanged;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Handler for the <see cref="IChangeableEvents.Changed"/> event on <see cref="IncidentEventSummaryViewModel.EventEntity"/>.
        /// </summary>
        /// <param name="sender">
        /// Event sender, always <see cref="IncidentEventSummaryViewModel.EventEntity"/>.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        private void EventEntity_OnChanged(object sender, ChangedEventArgs e)
        {
            // The derived class refreshes its own state first, such as AdjustedEventTime, so
            // bindings that react to the revision notification read updated values. Properties
            // declared with DependsOnProperty on EventEntityInternalRevision, such as the incident
            // Label, depend on this notification.
            this.OnEventEntityChanged();
            this.NotifyPropertyChanged(
                this.GetPropertyName(x => x.EventEntityInternalRevision));
        }

        /// <summary>
        /// When the time zero event moves, this event's elapsed time changes even though its own
        /// time does not.
        /// </summary>
        private void TimeZeroEventAdjustedEventTimeChanged(object sender, EventArgs e)
        {
            this.NotifyPropertyChanged(
                this.GetPropertyName(x => x.EventElapsedTime));
        }
        #endregion
        #region IDispose Members

        /// <summary>
        /// Releases all resources owned by this object
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Per Alex Sample")]
        protected override void Dispose(bool disposing)
        {
            // A second Dispose returns here, so handlers are not removed twice and the base is not
            // disposed twice.
            if (IsDisposed)
            {
                return;
            }

            // The finally block makes sure base.Dispose runs even if removing a handler throws.
            try
            {
                // Handlers are detached only on the explicit Dispose path. When disposing is
                // false, other objects are not touched.
                if (disposing)
                {
                    // This is null when no time zero event was ever set or it was cleared with
                    // null.
                    if (_timeZeroEvent != null)
                    {
                        _timeZeroEvent.AdjustedEventTimeChanged -= TimeZeroEventAdjustedEventTimeChanged;
                    }

                    _eventEntity.Changed -= EventEntity_OnChanged;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion
        #region Object Overrides

        /// <summary>
        /// Converts the value of this instance to its equivalent string
        /// representation.
        /// </summary>
        /// <returns>
        /// The string representation of this instance or one of the descriptions
        /// for a specific case item
        /// </returns>
        public override string ToString()
        {
            // Controls that show the object without a template display this text, so it matches
            // the bound Label.
            return Label;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Called when the event entity inside of this event summary has changed.
        /// </summary>
        protected abstract void OnEventEntityChanged();

        /// <summary>
        /// Raises the <see cref="AdjustedEventTimeChanged"/> event.
        /// </summary>
        private void InvokeAdjustedEventTimeChanged()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null reference.
            var adjustedEventTimeChanged = this.AdjustedEventTimeChanged;
            if (adjustedEventTimeChanged != null)
            {
                adjustedEventTimeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the time zero event.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Argument is nullable, nulls are validated")]
        public void SetTimeZeroEvent(EventSummaryViewModel newTimeZeroEvent)
        {
            // Passing the current instance again does nothing: no resubscription and no change
            // notification.
            if (ReferenceEquals(_timeZeroEvent, newTimeZeroEvent))
            {
                return;
            }

            // The old time zero event is detached first. Otherwise it would keep notifying this
            // view model and keep it alive.
            if (_timeZeroEvent != null)
            {
                _timeZeroEvent.AdjustedEventTimeChanged -= TimeZeroEventAdjustedEventTimeChanged;
            }

            // Null is allowed and clears the reference, so EventElapsedTime becomes TimeSpan.Zero.
            _timeZeroEvent = newTimeZeroEvent;

            if (_timeZeroEvent != null)
            {
                _timeZeroEvent.AdjustedEventTimeChanged += TimeZeroEventAdjustedEventTimeChanged;
            }

            // Elapsed time is measured against the new reference, so it is announced even if
            // neither adjusted time changed.
            this.NotifyPropertyChanged(
                this.GetPropertyName(
                    x => x.EventElapsedTime));
        }

        /// <summary>
        /// Deletes the event represented by this view model from the database.
        /// </summary>
        /// <param name="caseAccessor">
        /// An instance of <see cref="CaseDataAccessor"/> to be used to make
        /// the changes permanent.
        /// </param>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            Justification = "Validates private arguments.")]
        public abstract void DeleteEvent(CaseDataAccessor caseAccessor);

        /// <summary>
        /// Checks if the event represented by this view model is bound
        /// to a report, or any subreport thereof.
        /// </summary>
        /// <param name="report">
        /// The report whose binding to check.
        /// </param>
        /// <returns>
        /// True if the event is bound to the given report or a subreport
        /// thereof, false otherwise.
        /// </returns>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            Justification = "Accessors verify their arguments")]
        public abstract bool IsBoundToReportOrSubreport(IReportEntity report);

        /// <summary>
        /// Checks if the event represented by this view model is primary event
        /// of the indicated report.
        /// </summary>
        /// <param name="report">
        /// The report to check.
        /// </param>
        /// <returns>
        /// True if the event is primary event of the indicated report, false
        /// otherwise.
        /// </returns>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            Justification = "Accessors verify their arguments")]
        public abstract bool IsPrimaryEventOfReport(IReportEntity report);

        /// <summary>
        /// Calculates the adjusted time of the event by applying the device
        /// offsets of the indicated report to this event's case adjusted time.
        /// </summary>
        /// <param name="report">
        /// The report to use in calculations.
        /// </param>
        /// <returns>
        /// Adjusted time of event according to the given report or null.
        /// </returns>
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            Justification = "Accessors verify their arguments")]
        public abstract DateTime? AdjustedTimeToReportDeviceTime(
            IReportEntity report);
        #endregion
        #region Properties
        /// <summary>
        /// Determines if the event represented by this view model is bound
        /// to the report or a subreport of the report selected by user
        /// on the case tree.
        /// </summary>
        /// <value>
        /// True if the event is bound to the selected report or a subreport
        /// thereof, false otherwise.
        /// </value>
        public abstract bool IsBoundToSelectedReport
        {
            get;
        }

        /// <summary>
        /// Determines if the event represented by this view model is bound to
        /// any report or its subreports.
        /// </summary>
        /// <value>
        /// True if event is bound to any report or a subreport, false otherwise.
        /// </value>
        public abstract bool IsBoundToAnyReport
        {
            get;
        }

        /// <summary>
        /// A flag stating if the event represented by this view model can be deleted.
        /// Some events, such as those coming from devices, cannot be deleted.
        /// </summary>
        public abstract bool CanDelete
        {
            get;
        }

        /// <summary>
        /// Checks whether the event, report or subreport this event is bound to
        /// disables or influences CPR behavior.
        /// </summary>
        /// <remarks>
        /// CPR Behavior is disabled when the case contains CPR data or when
        /// the device paused CPR recording.  This event entity's
        /// <see cref="GeneralEventType"/> determines how to determine the state.
        /// </remarks>
        public abstract bool IsCPRBehaviorDisabled
        {
            get;
        }

        /// <summary>
        /// Label to display for the event represented by the view model.
        /// </summary>
        public abstract string Label
        {
            get;
        }

        /// <summary>
        /// Note associated with this event.
        /// </summary>
        public abstract string Note
        {
            get;
        }

        /// <summary>
        /// Adjusted event time accounting for report offset and seconds offset.
        /// Only events occurring in reported times will have values.
        /// </summary>
        public DateTime? AdjustedEventTime
        {
            get
            {
                return _adjustedEventTime;
            }

            protected set
            {
                // The event is raised only when the helper reports that the value actually
                // changed. View models that use this one as their time zero then recompute their
                // elapsed time.
                if (this.ChangeNullableProperty(
                    this.GetPropertyName(x => x.AdjustedEventTime),
                    ref _adjustedEventTime,
                    value))
                {
                    this.InvokeAdjustedEventTimeChanged();
                }
            }
        }

        /// <summary>
        /// Amount of time that has elapsed since the time-zero event
        /// </summary>
        [DependsOnProperty("AdjustedEventTime")]
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "The arguments are null checked")]
        public TimeSpan? EventElapsedTime
        {
            get
            {
                // With no reference event, every event shows zero elapsed time rather than no
                // value.
                if (_timeZeroEvent == null)
                {
                    return TimeSpan.Zero;
                }

                // No difference can be calculated if either has no adjusted time.
                var thisAdjustedTime = this.AdjustedEventTime;
                var timeZeroAdjustedEventTime = _timeZeroEvent.AdjustedEventTime;

                // A null result means there is no adjusted time on one side. This is different
                // from zero, which means no time zero event is set.
                if (!thisAdjustedTime.HasValue || !timeZeroAdjustedEventTime.HasValue)
                {
                    return null;
                }

                // For example, 10:05:30 minus a time zero of 10:02:00 gives 00:03:30. Events
                // before the time zero give negative spans.
                return thisAdjustedTime - timeZeroAdjustedEventTime;
            }
        }
        #endregion

        #region Vital Sign Properties
        /// <summary>
        /// Gets a string describing the value of the vital sign heart rate (HR)
        /// </summary>
        public virtual string VitalSignHR
        {
            // The vital sign properties default to an empty string. Only subclasses that carry
            // vital sign data override them.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign SpO2
        /// </summary>
        public virtual string VitalSignSpO2
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign SpCO
        /// </summary>
        public virtual string VitalSignSpCO
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign SpMet
        /// </summary>
        public virtual string VitalSignSpMet
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign EtCO2
        /// </summary>
        public virtual string VitalSignEtCO2
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign NIBP
        /// </summary>
        public virtual string VitalSignNIBP
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign IP1
        /// </summary>
        public virtual string VitalSignIP1
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign IP2
        /// </summary>
        public virtual string VitalSignIP2
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign Temperature1
        /// </summary>
        public virtual string VitalSignTemperature1
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a string describing the value of the vital sign Temperature2
        /// </summary>
        public virtual string VitalSignTemperature2
        {
            get { return string.Empty; }
        }
        #endregion

        #region Additional Properties
        /// <summary>
        /// Gets a value indicating whether an audio file is associated with 
        /// the event's recording session.
        /// </summary>
        public abstract bool IsWaveformEvent { get; }

        /// <summary>
        /// Gets a value indicating whether the event is a TrueCPR event
        /// </summary>
        public abstract bool IsTrueCPREvent { get; }
        #endregion

        /// <summary>
        /// Gets a flag that indicates whether the event is a biphasic shock.
        /// </summary>
        public abstract bool IsBiphasicShock { get; }

        /// <summary>
        /// Gets a flag that indicates whether the event is a Rosetta Analysis.
        /// </summary>
        public abstract bool IsRosettaAnalysis { get; }

        /// <summary>
        /// Gets the event entity, exposed for the non-UI code (BL) to use
        /// </summary>
        public IWritableEntity EventEntity
        {
            get { return _eventEntity; }
        }

        /// <summary>
        /// Gets the internal revision of the event entity.
        /// </summary>
        public long EventEntityInternalRevision
        {
            get
            {
                // The revision is read live from the entity. Its changes are announced only
                // through the Changed handler.
                return _eventEntity.InternalRevision;
            }
        }

        /// <summary>
        /// Flag stating if this event summary is active.
        /// An event summary is considered inactive if it has been deleted.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                ChangeValueProperty("IsActive", ref _isActive, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="SelectedReport"/> property value.
        /// </summary>
        public IReportEntity SelectedReport
        {
            get
            {
                return _selectedReport;
            }

            private set
            {
                // The setter is private, so changes from outside go through SetSelectedReport.
                this.ChangeRefProperty("SelectedReport", ref _selectedReport, value);
            }
        }

        /// <summary>
        /// Sets the <see cref="SelectedReport"/> property value.
        /// </summary>
        /// <param name="selectedReport">
        /// A report whose binding to the event to check, or, null, if no binding
        /// checks should be made.
        /// </param>
        public void SetSelectedReport(IReportEntity selectedReport)
        {
            // Null is accepted and means no report binding checks should be made.
            this.SelectedReport = selectedReport;
        }
    }
}
