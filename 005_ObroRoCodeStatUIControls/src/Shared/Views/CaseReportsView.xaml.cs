using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    /// <summary>
    /// Interaction logic for CaseReportsView.xaml
    /// </summary>
    public partial class CaseReportsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseReportsView"/> class.
        /// </summary>
        public CaseReportsView()
        {
            // Builds the case reports view from its XAML; this class holds no further logic.
            InitializeComponent();
        }
    }
}
