/*
 * Timeline element view model for a stop-CPR case event; all of its behavior comes from the base
 * view model.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    public class StopCPRViewModel : TimelineElementViewModel
    {
        public StopCPRViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {}
    }
}
