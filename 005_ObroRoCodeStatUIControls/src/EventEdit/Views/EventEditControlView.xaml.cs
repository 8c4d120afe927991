namespace ObroRo.CodeStat.UI.Controls.EventEdit.Views
{
    /// <summary>
    /// Interaction logic for EventEditControlView.xaml
    /// </summary>
    public partial class EventEditControlView
    {
        public EventEditControlView()
        {
            // Builds the control tree from the XAML. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
