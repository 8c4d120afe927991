/*
 * Declares two timeline element view models, one for analysis events and one for stop-CPR-report
 * events. Neither adds anything to the base; each passes its case event straight through.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    public class AnalysisViewModel : TimelineElementViewModel
    {
        public AnalysisViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {
        }
    }

    public class StopCPRReportViewModel : TimelineElementViewModel
    {
        public StopCPRReportViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {
        }
    }
}
