using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
	/// <summary>
	/// CPR Events by Period container.
	/// </summary>
	public class CPRByPeriodContainerViewModel : CPRViewContainerViewModel
	{
		#region

		/// <summary>
		/// Initializes a new instance of the <see cref="CPRByPeriodContainerViewModel" /> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="rootContext">The root context.</param>
		/// <param name="caseAccessor">The case accessor.</param>
		/// <param name="reportEntity">The report entity.</param>
		/// <param name="uiSettings">The UI settings.</param>
		public CPRByPeriodContainerViewModel(CPRReportViewModel parent, IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings)
			: base(parent, rootContext, caseAccessor, reportEntity, uiSettings, CPRReportType.ByPeriod) { }

		#endregion
	}
}
