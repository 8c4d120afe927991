using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Periods
{
    /// <summary>
    /// Defines a model for the <see cref="TimelinePeriodViewModel"/> with the
    /// <see cref="CaseEventType.ExcludedFromCPRReportStartEvent"/> and
    /// <see cref="CaseEventType.ExcludedFromCPRReportStopEvent"/> event.
    /// </summary>
    public class ExcludedFromCPRReportPeriodViewModel : TimelinePeriodViewModel
    {
        #region Ctor.

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcludedFromCPRReportPeriodViewModel"/> class.
        /// </summary>
        /// <param name="startEvent">The start event.</param>
        /// <param name="stopEvent">The stop event.</param>
        public ExcludedFromCPRReportPeriodViewModel(ICaseEventEntity startEvent, ICaseEventEntity stopEvent)
            : base(startEvent, stopEvent, LocalizableCaseViewStrings.EventTimelinePeriodTitleExcludedFromCPRReport)
        {
        }

        #endregion        
    }
}
