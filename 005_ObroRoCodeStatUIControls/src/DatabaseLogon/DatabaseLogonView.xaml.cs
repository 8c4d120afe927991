using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.DatabaseLogon
{
    public partial class DatabaseLogonView : UserControl
    {
        /// <summary>
        /// Loads the markup-defined layout. This code-behind adds no other behaviour.
        /// </summary>
        public DatabaseLogonView()
        {
            InitializeComponent();
        }
    }
}
