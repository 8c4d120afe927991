using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for CaseImportSettingsView.xaml
    /// </summary>
	public partial class CaseImportSettingsView : UserControl
	{
		/// <summary>
		/// InitializeComponent loads CaseImportSettingsView.xaml and connects its named elements.
		/// </summary>
		public CaseImportSettingsView()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
