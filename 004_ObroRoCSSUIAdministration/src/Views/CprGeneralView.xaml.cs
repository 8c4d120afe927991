using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
	/// <summary>
	/// Interaction logic for CprGeneralView.xaml
	/// </summary>
	public partial class CprGeneralView : UserControl
	{
		/// <summary>
		/// Loads the layout from CprGeneralView.xaml; no other logic lives here.
		/// </summary>
		public CprGeneralView()
		{
			InitializeComponent();
		}
	}
}
