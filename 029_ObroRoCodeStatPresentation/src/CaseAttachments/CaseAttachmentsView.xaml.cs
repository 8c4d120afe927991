using System.Windows.Controls;

namespace ObroRo.CodeStat.CaseAttachments.Presentation
{
    /// <summary>
    /// The attachments list of a case; its data context is the attachments pane view model.
    /// </summary>
    public partial class CaseAttachmentsView : UserControl
    {
        public CaseAttachmentsView()
        {
            InitializeComponent();
        }
    }
}
