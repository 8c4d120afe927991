using System;
using System.Diagnostics.CodeAnalysis;

using ObroRo.CSS.ToolBox;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>
    /// ViewModel that wraps a <see cref="IncidentEventEntity"/> or
    /// <see cref="IIncidentEventEntity"/> for displaying it in the
    /// control used to select report events.
    /// </summary>
    public class IncidentEventSummaryViewModel : EventSummaryViewModel
    {
        #region Private Readonly Fields.
        /// <summary>
        /// Event entity that this view model wraps.
        /// </summary>
        private readonly IIncidentEventEntity _eventEntity;
        #endregion

        #region Constructors

        /// <summary>
        /// Create an instance <see cref="IncidentEventSummaryViewModel(IIncidentEventEntity)"/> class
        /// </summary>
        public IncidentEventSummaryViewModel(IIncidentEventEntity eventEntity)
            : base(eventEntity)
        {
            // The base constructor runs its own null check on the same argument before this line
            // is reached.
            if (eventEntity == null)
            {
                throw new ArgumentNullException("eventEntity");
            }

            // The field must be assigned before UpdateAdjustedTime, because that method reads this
            // field and not the base one.
            _eventEntity = eventEntity;
            // The initial adjusted time is set here. Later changes arrive through
            // OnEventEntityChanged.
            this.UpdateAdjustedTime();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Mechanism for keeping the View Model up to date when its entity changes
        /// </summary>
        protected override void OnEventEntityChanged()
        {
            this.UpdateAdjustedTime();
        }

        /// <summary>
        /// Updates the value of <see cref="EventSummaryViewModel.AdjustedEventTime"/>
        /// based on the value of <see cref="IIncidentEventEntity.DateTime"/>.
        /// </summary>
        private void UpdateAdjustedTime()
        {
            // The entity time is copied unchanged, because user-entered incident events have no
            // device offsets to apply. The setter raises AdjustedEventTimeChanged only if the
            // value differs.
            this.AdjustedEventTime = _eventEntity.DateTime;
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
        [SuppressMessage("Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "The argument is null checked")]
        public override void DeleteEvent(CaseDataAccessor caseAccessor)
        {
            if (caseAccessor == null)
            {
                throw new ArgumentNullException("caseAccessor");
            }

            // Deletion goes through the accessor. IsActive on this view model is not changed here.
            caseAccessor.DeleteIncidentEvent(_eventEntity);
        }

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
        public override bool IsBoundToReportOrSubreport(IReportEntity report)
        {
            // Incident events are never bound to reports, so the report argument is ignored and
            // null is accepted.
            return false;
        }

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
        public override bool IsPrimaryEventOfReport(IReportEntity report)
        {
            // Always false whatever report is passed, null included.
            return false;
        }

        /// <summary>
        /// Calculates the adjusted time of the event given the device
        /// offsets of the report.
        /// </summary>
        /// <param name="report">
        /// The report to use in calculations.
        /// </param>
        /// <remarks>
        /// This method does not do any adjustments because user-entered events
        /// are not related to any device.
        /// </remarks>
        public override DateTime? AdjustedTimeToReportDeviceTime(IReportEntity report)
        {
            // The result is always the same as AdjustedEventTime for any report, including null.
            return this.AdjustedEventTime;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the event entity, exposed for the non-UI code (BL) to use
        /// </summary>
        public new IIncidentEventEntity EventEntity
        {
            // This member hides the base EventEntity with the narrower type. Both return the same
            // object, but callers holding a base reference get IWritableEntity.
            get { return _eventEntity; }
        }

        /// <summary>
        /// Determines if the event represented by this view model is bound
        /// to the report or a subreport of the report selected by user
        /// on the case tree.
        /// </summary>
        /// <value>
        /// True if the event is bound to the selected report or a subreport
        /// thereof, false otherwise.
        /// </value>
        public override bool IsBoundToSelectedReport
        {
            get
            {
                // Always false, consistent with IsBoundToReportOrSubreport.
                return false;
            }
        }

        /// <summary>
        /// Determines if the event represented by this view model is bound to
        /// any report or its subreports.
        /// </summary>
        /// <value>
        /// True if event is bound to any report or a subreport, false otherwise.
        /// </value>
        public override bool IsBoundToAnyReport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A flag stating if the event represented by this view model can be deleted.
        /// Some events, such as those coming from devices, cannot be deleted.
        /// </summary>
        public override bool CanDelete
        {
            // User-entered incident events are always deletable, unlike device events.
            get { return true; }
        }

        /// <summary>
        /// Checks whether the event, report or subreport this event is bound to
        /// disables or influences CPR behavior.
        /// </summary>
        /// <remarks>
        /// CPR Behavior is disabled when the case contains CPR data or when
        /// the device paused CPR recording.  This event entity's
        /// <see cref="EventSummaryViewModel.GeneralEventType"/>
        /// determines how to determine the state.
        /// </remarks>
        public override bool IsCPRBehaviorDisabled
        {
            get
            {
                // Incident events never disable CPR behavior.
                return false;
            }
        }

        /// <summary>
        /// Label to display for the event represented by the view model.
        /// </summary>
        [DependsOnProperty("EventEntityInternalRevision")]
        public override string Label
        {
            get
            {
                // The label is recomputed whenever the entity revision changes, through
                // DependsOnProperty.
                return _eventEntity.GetLabel();
            }
        }

        /// <summary>
        /// Note associated with this event.
        /// </summary>
        public override string Note
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether an audio file is associated with 
        /// the event's recording session.
        /// </summary>
        public override bool IsWaveformEvent
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the event is a TrueCPR event
        /// Always false because this event type does not include TrueCPR
        /// events.
        /// </summary>
        public override bool IsTrueCPREvent
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a flag that indicates whether the event is a biphasic shock.
        /// </summary>
        public override bool IsBiphasicShock
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a flag that indicates whether the event is a Rosetta Analysis.
        /// </summary>
        public override bool IsRosettaAnalysis
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
