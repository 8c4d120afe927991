using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using MyResources = ObroRo.CodeStat.UI.Controls.CaseView.Resources.LocalizableCaseViewStrings;

namespace ObroRo.CodeStat.UI.Controls.CaseView.EventTimeline.Elements
{
    /// <summary>
    /// ViewModel for shock events.
    /// </summary>
    public class ShockViewModel : TimelineElementViewModel
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="associatedEvent">Defibrillation event</param>
        public ShockViewModel(ICaseEventEntity associatedEvent)
            : base(associatedEvent)
        {

        }


    }
}
