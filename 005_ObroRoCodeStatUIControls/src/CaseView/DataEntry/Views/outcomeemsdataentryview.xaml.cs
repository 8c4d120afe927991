using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.Views
{
    /// <summary>
    /// Interaction logic for OutcomeEmsDataEntryView.xaml
    /// </summary>
    public partial class OutcomeEmsDataEntryView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutcomeEmsDataEntryView"/> class.
        /// </summary>
        public OutcomeEmsDataEntryView()
        {
            // Builds the outcome data entry form from its XAML; this class holds no further logic.
            InitializeComponent();
        }        
    }
}
