using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for ProviderView.xaml
    /// </summary>
	public partial class ProviderView : UserControl
	{
		/// <summary>
		/// InitializeComponent loads ProviderView.xaml and connects its named elements.
		/// </summary>
		public ProviderView()
		{
			// Required to initialize variables
			this.InitializeComponent();
		}
	}
}
