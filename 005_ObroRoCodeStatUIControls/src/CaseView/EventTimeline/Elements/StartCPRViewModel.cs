/*
 * Timeline element view model that passes its case event to the base constructor and adds nothing
 * else.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    public class StartCPRViewModel : TimelineElementViewModel
    {
        public StartCPRViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {
        }
    }
}
