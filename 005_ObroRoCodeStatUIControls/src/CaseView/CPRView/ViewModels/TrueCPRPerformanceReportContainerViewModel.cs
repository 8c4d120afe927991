using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
	/// <summary>
	/// CPR Performance Report container.
	/// </summary>
	public class TrueCPRPerformanceReportContainerViewModel : CPRViewContainerViewModel
	{
		#region Public Properties

		/// <summary>
		/// Gets the device episode object.
		/// </summary>		
		public IDeviceEpisode DeviceObject
		{
			get
			{
				// Each call reads the base container's DeviceEpisode again, with no copy held
				// here.
				return base.DeviceEpisode.Value;
			}
		}

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="TrueCPRPerformanceReportContainerViewModel" /> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="rootContext">The root context.</param>
		/// <param name="caseAccessor">The case accessor.</param>
		/// <param name="reportEntity">The report entity.</param>		
		/// <param name="uiSettings">The UI settings.</param>
		public TrueCPRPerformanceReportContainerViewModel(CPRReportViewModel parent, IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings)
			: base(parent, rootContext, caseAccessor, reportEntity, uiSettings, CPRReportType.TrueCPR) {}

		#endregion
	}
}
