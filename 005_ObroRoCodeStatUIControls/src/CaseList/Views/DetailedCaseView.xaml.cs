using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseList.Views
{
    /// <summary>
    /// Interaction logic for DetailedCaseView.xaml
    /// </summary>
    public partial class DetailedCaseView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetailedCaseView"/> class.
        /// </summary>
        public DetailedCaseView()
        {
            // Builds the detailed case view from its XAML; this class holds no further logic.
            InitializeComponent();
        }
    }
}
