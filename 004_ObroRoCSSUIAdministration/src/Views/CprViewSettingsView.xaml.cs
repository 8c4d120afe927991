using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
	/// <summary>
	/// Interaction logic for CprViewSettingsView.xaml
	/// </summary>
	public partial class CprViewSettingsView : UserControl
	{
		/// <summary>
		/// Loads the layout from CprViewSettingsView.xaml; no other logic lives here.
		/// </summary>
		public CprViewSettingsView()
		{
			InitializeComponent();
		}
	}
}
