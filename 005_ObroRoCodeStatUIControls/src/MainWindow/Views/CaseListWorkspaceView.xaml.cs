using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.MainWindow.Views
{
	/// <summary>
	/// Interaction logic for CaseListWorkspaceView.xaml
	/// </summary>
	public partial class CaseListWorkspaceView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the CaseListWorkspaceView class.
		/// </summary>
		public CaseListWorkspaceView()
		{
			// Loads the XAML markup. It must run before the view's elements are accessed.
			InitializeComponent();
		}
	}
}
