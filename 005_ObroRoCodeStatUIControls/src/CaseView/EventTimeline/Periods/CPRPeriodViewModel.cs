/*
 * A timeline period spanning a start and a stop case event, titled with the localized CPR period
 * caption and otherwise behaving as the base period.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Periods
{
    public class CPRPeriodViewModel : TimelinePeriodViewModel
    {
        public CPRPeriodViewModel(ICaseEventEntity startEvent, ICaseEventEntity stopEvent)
            : base(startEvent, stopEvent, Resources.LocalizableCaseViewStrings.EventTimelinePeriodTitleCPR)
        {
        }
    }
}
