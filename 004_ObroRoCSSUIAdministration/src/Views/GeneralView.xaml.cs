using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for GeneralView.xaml
    /// </summary>
	public partial class GeneralView : UserControl
	{
		/// <summary>
		/// InitializeComponent loads GeneralView.xaml and connects its named elements.
		/// </summary>
		public GeneralView()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
