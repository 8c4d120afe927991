/*
 * A ViewerContainerViewModel subclass that adds no state or behavior. Its one constructor forwards
 * the root context, case accessor, report entity and UI settings unchanged, so everything it does
 * comes from the base class.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.Exceptions;
using System.Windows;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class StaticViewContainerViewModel : ViewerContainerViewModel
    {
        /// <summary>
        /// No checks or setup happen here; any handling of the arguments is left to the base
        /// constructor.
        /// </summary>
        public StaticViewContainerViewModel( IRootContext rootContext,
                                             CaseDataAccessor caseAccessor,
                                             IReportEntity reportEntity,
                                             UIPropertyBag uiSettings )
            : base( rootContext, caseAccessor, reportEntity, uiSettings )
        {
        }
    }
}
