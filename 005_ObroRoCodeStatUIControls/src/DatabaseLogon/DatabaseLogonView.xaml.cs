using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.DatabaseLogon
{
    public partial class DatabaseLogonView : UserControl
    {
        /// <summary>
        /// Loads the markup-defined layout.
        /// </summary>
        public DatabaseLogonView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox cannot be bound, so its text is handed to the view model here.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as DatabaseLogonViewModel;
            if (viewModel != null)
            {
                viewModel.Password = ((PasswordBox)sender).Password;
            }
        }
    }
}
