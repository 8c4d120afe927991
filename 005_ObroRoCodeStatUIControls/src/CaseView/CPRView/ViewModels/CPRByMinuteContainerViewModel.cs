using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
	/// <summary>
	/// CPR by Minute container view model.
	/// </summary>
	public class CPRByMinuteContainerViewModel : CPRViewContainerViewModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CPRByMinuteContainerViewModel" /> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="rootContext">The root context.</param>
		/// <param name="caseAccessor">The case accessor.</param>
		/// <param name="reportEntity">The report entity.</param>
		/// <param name="uiSettings">The UI settings.</param>
		public CPRByMinuteContainerViewModel(CPRReportViewModel parent, IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings)
			: base(parent, rootContext, caseAccessor, reportEntity, uiSettings, CPRReportType.ByMinute) {}
	}
}
