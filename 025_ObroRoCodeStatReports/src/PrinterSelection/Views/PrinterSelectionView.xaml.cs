using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.Reports.PrinterSelection.Views
{
    /// <summary>
    /// User control for printer selection
    /// </summary>
    public partial class PrinterSelectionView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterSelectionView"/> class.
        /// </summary>
        public PrinterSelectionView()
        {
            // Loads the XAML markup; the control's content is defined entirely there.
            InitializeComponent();
        }
    }
}
