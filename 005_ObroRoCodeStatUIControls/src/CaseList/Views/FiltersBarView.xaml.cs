using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseList.Views
{
    /// <summary>
    /// Interaction logic for FiltersBarView.xaml
    /// </summary>
    public partial class FiltersBarView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FiltersBarView"/> class.
        /// </summary>
        public FiltersBarView()
        {
            // Loads the filter bar layout from its XAML; this class adds no logic beyond that.
            InitializeComponent();
        }
    }
}
