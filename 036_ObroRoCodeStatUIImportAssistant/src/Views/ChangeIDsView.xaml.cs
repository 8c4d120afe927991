using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.ImportAssistant.Views
{
    /// <summary>
    /// Interaction logic for ChangeIDsView.xaml
    /// </summary>
    public partial class ChangeIDsView : UserControl
    {
        /// <summary>
        /// The XAML binds PatientId, IncidentId, ApplyChanges and CancelChanges.
        /// </summary>
        public ChangeIDsView()
        {
            InitializeComponent();
        }
    }
}
