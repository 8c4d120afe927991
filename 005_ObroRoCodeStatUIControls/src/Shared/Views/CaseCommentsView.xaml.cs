using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    /// <summary>Code-behind for CaseCommentsView.</summary>
    public partial class CaseCommentsView : UserControl
    {
        /// <summary>Constructs a new <see cref="CaseCommentsView"/>.</summary>
        public CaseCommentsView()
        {
            // Loads the XAML markup, which declares no child content for this control.
            InitializeComponent();
        }
    }
}
