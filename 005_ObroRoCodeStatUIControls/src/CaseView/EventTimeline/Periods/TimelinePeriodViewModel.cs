using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Periods
{
    /// <summary>
    /// Base view model for periods shown on the case timeline. Holds the start and
    /// stop events of the period and its placement on the timeline.
    /// </summary>
    public abstract class TimelinePeriodViewModel : ViewModelLight
    {
        private readonly ICaseEventEntity _startEvent;
        private readonly ICaseEventEntity _stopEvent;
        private readonly string _periodType;
        private double _relativePosition;
        private double _relativeWidth;
        private bool _isVisible;
        private string _label;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="startEvent">Event starting the period.</param>
        /// <param name="stopEvent">Event ending the period.</param>
        /// <param name="periodType">Title of the kind of period.</param>
        protected TimelinePeriodViewModel(ICaseEventEntity startEvent, ICaseEventEntity stopEvent, string periodType)
        {
            // The start and stop events and the period type are fixed for the life of the view
            // model. Only placement, visibility and label change later.
            _startEvent = startEvent;
            _stopEvent = stopEvent;
            _periodType = periodType;
        }

        /// <summary>
        /// Gets the event starting the period.
        /// </summary>
        public ICaseEventEntity StartEvent
        {
            get { return _startEvent; }
        }

        /// <summary>
        /// Gets the event ending the period.
        /// </summary>
        public ICaseEventEntity StopEvent
        {
            get { return _stopEvent; }
        }

        /// <summary>
        /// Gets or sets the relative position on the timeline.
        /// </summary>
        public double RelativePosition
        {
            get { return _relativePosition; }
            // Position and width start at 0 and IsVisible at false, so a period shows nothing
            // until placement code sets them.
            set { ChangeValueProperty("RelativePosition", ref _relativePosition, value); }
        }

        /// <summary>
        /// Gets or sets the relative width on the timeline.
        /// </summary>
        public double RelativeWidth
        {
            get { return _relativeWidth; }
            set { ChangeValueProperty("RelativeWidth", ref _relativeWidth, value); }
        }

        /// <summary>
        /// Gets or sets whether the period is visible.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { ChangeValueProperty("IsVisible", ref _isVisible, value); }
        }

        /// <summary>
        /// Gets or sets the label of the period.
        /// </summary>
        public string Label
        {
            get { return _label; }
            // Label starts as null and is separate from PeriodType, which subclasses fix through
            // the constructor.
            set { ChangeRefProperty("Label", ref _label, value); }
        }

        /// <summary>
        /// Gets the title of the kind of period.
        /// </summary>
        public string PeriodType
        {
            get { return _periodType; }
        }
    }
}
