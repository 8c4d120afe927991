using System.Windows.Controls;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for MeasurementUnitsView.xaml
    /// </summary>
	public partial class MeasurementUnitsView : UserControl
	{
		/// <summary>
		/// InitializeComponent loads MeasurementUnitsView.xaml and connects its named elements.
		/// </summary>
		public MeasurementUnitsView()
		{
			this.InitializeComponent();
		}
	}
}
