/*
 * Builds a CPR report view model that offers two views of the same report, one by minute and one
 * by period. It registers both as the view options and then selects the one matching the requested
 * report type. Each view container receives this view model as its owner, along with the same case
 * accessor, report and UI settings.
 */
using System.Collections.ObjectModel;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
    public class LifepakCPRReportViewModel : CPRReportViewModel
    {
        public LifepakCPRReportViewModel(
            IRootContext rootContext,
            CaseDataAccessor caseAccessor,
            IReportEntity  reportEntity,
            UIPropertyBag  uiSettings,
            CPRReportType  cprReportType) : base(rootContext, reportEntity)
        {
        try
        {
            CPRViewContainerViewModel[] viewOptions = new CPRViewContainerViewModel[]
            {
                new CPRByMinuteContainerViewModel(this, rootContext, caseAccessor, reportEntity, uiSettings),
                new CPRByPeriodContainerViewModel(this, rootContext, caseAccessor, reportEntity, uiSettings),
            };

            SetViewOptions(new ObservableCollection<CPRViewContainerViewModel>(viewOptions));
            SelectView(cprReportType);
        }
        catch
        {
            // If building or selecting a view fails, the base object is disposed and any exception
            // from that disposal is logged. The original exception is then rethrown.
            DebugHelper.LogExceptions(base.Dispose);
            throw;
        }
        }
    }
}
