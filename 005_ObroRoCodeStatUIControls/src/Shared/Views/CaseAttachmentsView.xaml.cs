using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    /// <summary>Code-behind for CaseAttachmentsView.</summary>
    public partial class CaseAttachmentsView : UserControl
    {
        /// <summary>Constructs a new <see cref="CaseAttachmentsView"/>.</summary>
        public CaseAttachmentsView()
        {
            // Loads the XAML, which creates the hosted attachments control as
            // _caseAttachmentsControl.
            InitializeComponent();
        }
    }
}
