using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
	/// <summary>
	/// Interaction logic for GeneralSettingsView.xaml
	/// </summary>
	public partial class GeneralSettingsView : UserControl
	{
		/// <summary>
		/// Loads the layout from GeneralSettingsView.xaml; no other logic lives here.
		/// </summary>
		public GeneralSettingsView()
		{
			InitializeComponent();
		}
	}
}
