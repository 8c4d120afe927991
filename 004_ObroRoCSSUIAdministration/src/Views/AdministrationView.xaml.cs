/*
 * Code-behind for the administration window; closing the window cancels pending changes on its
 * view model.
 */
using System;
using System.Windows;
using ObroRo.CSS.UI.Administration.ViewModels;

namespace ObroRo.CSS.UI.Administration.Views
{
    /// <summary>
    /// Interaction logic for AdministrationView.xaml
    /// </summary>
    public partial class AdministrationView : Window
    {
        public AdministrationView()
        {
            InitializeComponent();
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // If DataContext is null or another type, the cast yields null and nothing is
            // cancelled.
            var viewModel = DataContext as AdministrationViewModel;
            if (viewModel != null)
                viewModel.CancelChanges();
        }
    }
}
