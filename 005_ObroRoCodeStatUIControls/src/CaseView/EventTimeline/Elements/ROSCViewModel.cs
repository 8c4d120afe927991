/*
 * Two timeline element view models for ROSC and EndROSC case events; neither does more than pass
 * its event to TimelineElementViewModel.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    public class ROSCViewModel : TimelineElementViewModel
    {
        public ROSCViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {
        }
    }

    public class EndROSCViewModel : TimelineElementViewModel
    {
        public EndROSCViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {
        }
    }
}
