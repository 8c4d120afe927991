using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
	/// <summary>
	/// Interaction logic for ReasonForCPRPauseBlockingPopupView.xaml
	/// </summary>
	public partial class ReasonForCPRPauseBlockingPopupView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the ReasonForCPRPauseBlockingPopupView class.
		/// </summary>
		public ReasonForCPRPauseBlockingPopupView()
		{
			// Loads the XAML markup. It must run before any element of the view is used.
			InitializeComponent();
		}
	}
}
