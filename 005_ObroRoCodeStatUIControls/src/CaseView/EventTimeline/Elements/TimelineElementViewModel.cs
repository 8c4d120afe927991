/*
 * Base view model for an element placed on an event timeline. It keeps a required case event
 * together with mutable position, selection, visibility and label state, and each setter goes
 * through the ViewModelLight helpers so changes are reported. TwelveLeadViewModel adds nothing
 * beyond this shared state.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    public abstract class TimelineElementViewModel : ViewModelLight
    {
        private readonly ICaseEventEntity _associatedEvent;
        private double _relativePosition;
        private bool _isSelected;
        private bool _isVisible;
        private string _label;

        protected TimelineElementViewModel(ICaseEventEntity associatedEvent)
        {
            // The null check guarantees that AssociatedEvent is non-null for every element,
            // including derived ones.
            if (associatedEvent == null)
            {
                throw new ArgumentNullException("associatedEvent");
            }

            _associatedEvent = associatedEvent;
            // A new element starts with an empty label rather than null, visible, unselected and
            // at position 0.
            _label = string.Empty;
            _isVisible = true;
        }

        // The associated event

        public ICaseEventEntity AssociatedEvent
        {
            get { return _associatedEvent; }
        }

        // The relative position of the event within the case.

        public double RelativePosition
        {
            get { return _relativePosition; }
            // No range is enforced here, so any double is stored as given.
            set { ChangeValueProperty("RelativePosition", ref _relativePosition, value); }
        }

        // Whether the element is selected

        public bool IsSelected
        {
            get { return _isSelected; }
            set { ChangeValueProperty("IsSelected", ref _isSelected, value); }
        }

        // Whether the element is visible

        public bool IsVisible
        {
            get { return _isVisible; }
            set { ChangeValueProperty("IsVisible", ref _isVisible, value); }
        }

        // The label shown for the element

        public string Label
        {
            get { return _label; }
            // The string goes through ChangeRefProperty while the value-type fields use
            // ChangeValueProperty; no null check is made, so Label can be set back to null.
            set { ChangeRefProperty("Label", ref _label, value); }
        }
    }

    public class TwelveLeadViewModel : TimelineElementViewModel
    {
        public TwelveLeadViewModel(ICaseEventEntity associatedEvent) : base(associatedEvent) { }
    }
}
