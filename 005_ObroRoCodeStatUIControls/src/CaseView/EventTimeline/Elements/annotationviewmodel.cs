using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    /// <summary>
    /// Defines a <see cref="TimelineElementViewModel"/> model for annotation.
    /// </summary>
    public class AnnotationViewModel : TimelineElementViewModel
    {
        #region Ctor.

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationViewModel"/> class.
        /// </summary>
        /// <param name="associatedEvent">The associated event.</param>
        public AnnotationViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {
        }

        #endregion
    }
}
