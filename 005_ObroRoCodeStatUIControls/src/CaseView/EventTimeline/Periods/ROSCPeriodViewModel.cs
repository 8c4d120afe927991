using MyResources = ObroRo.CodeStat.UI.Controls.CaseView.Resources.LocalizableCaseViewStrings;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Periods
{
    /// <summary>
    /// View model for case timeline labeled ROSC periods. Will not create
    /// stop events the way CPR view models do. The stop event is saved as part
    /// of the model, but only used for presentative puposes.
    /// </summary>
    public class ROSCPeriodViewModel : TimelinePeriodViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ROSCPeriodViewModel(ICaseEventEntity startEvent, ICaseEventEntity stopEvent)
            : base(startEvent, stopEvent, MyResources.EventTimelinePeriodTitleROSC)
        {
           
        }
    }
}
