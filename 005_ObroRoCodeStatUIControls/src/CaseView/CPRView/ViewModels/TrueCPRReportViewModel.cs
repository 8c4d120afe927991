using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using System.Collections.ObjectModel;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
	/// <summary>
	/// True CPR report view model.
	/// </summary>
	public class TrueCPRReportViewModel : CPRReportViewModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TrueCPRReportViewModel" /> class.
		/// </summary>
		/// <param name="rootContext">The root context.</param>
		/// <param name="caseAccessor">The case accessor.</param>
		/// <param name="reportEntity">The report entity.</param>
		/// <param name="uiSettings">The UI settings.</param>
		/// <param name="defaultReport">The default report.</param>
		public TrueCPRReportViewModel( IRootContext rootContext, CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings, CPRReportType defaultReport )
			: base( rootContext, reportEntity )
		{
			try
			{
				// The three views share this parent, the case accessor and the UI settings. The
				// collection order decides the order in which the views are offered.
				SetViewOptions( new ObservableCollection<CPRViewContainerViewModel>
				{
					new CPRByMinuteContainerViewModel( this, rootContext, caseAccessor, reportEntity, uiSettings ),
					new CPRByPeriodContainerViewModel( this, rootContext, caseAccessor, reportEntity, uiSettings ),
					new TrueCPRPerformanceReportContainerViewModel( this, rootContext, caseAccessor, reportEntity, uiSettings )
				} );

				// The default report can only be selected after the view options are set.
				SelectView( defaultReport );
			}
			catch
			{
				// The caller never receives a partly built instance, so the views created so far
				// are disposed here before rethrowing.
				this.Dispose( );
				throw;
			}
		}
	}
}
