namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    /// <summary>
    /// Interaction logic for EventEditView.xaml
    /// </summary>
    public partial class EventEditView
    {
        public EventEditView()
        {
            // Builds the control tree from EventEditView.xaml, which hosts one
            // EventEditControlView.
            InitializeComponent();
        }
    }
}
