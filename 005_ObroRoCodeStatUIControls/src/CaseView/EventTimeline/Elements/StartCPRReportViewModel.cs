/*
 * Timeline element view model for a case event that adds nothing to its base and passes the event
 * straight through.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    public class StartCPRReportViewModel : TimelineElementViewModel
    {
        public StartCPRReportViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {
        }
    }
}
