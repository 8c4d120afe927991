/*
 * A ViewerContainerViewModel subclass with no members of its own. Its constructor passes all four
 * arguments straight to the base class, which supplies all of its behavior.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities;
using System.Windows;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class TrendViewContainerViewModel : ViewerContainerViewModel
    {
        /// <summary>
        /// The empty body means construction is exactly the base constructor's work.
        /// </summary>
        public TrendViewContainerViewModel( IRootContext rootContext,
                                            CaseDataAccessor caseAccessor,
                                            IReportEntity reportEntity,
                                            UIPropertyBag uiSettings )
            : base( rootContext, caseAccessor, reportEntity, uiSettings )
        {}
    }
}
