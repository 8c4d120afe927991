using ObroRo.CodeStat.Presentation.Core;
using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.Host
{
    public partial class CaseViewHostView
    {
        public CaseViewHostView()
        {
            InitializeComponent();
        }

        protected override bool OnTryCloseWindow(IRootContext rootContext)
        {
            var viewModel = rootContext as CaseViewHostViewModel;

            //We don't need to be cancellable if the view model is null, or if the view model itself asked to close.
            if(viewModel == null || rootContext.WindowCloseRequest != ObroRo.Common.Presentation.Behaviors.WindowCloseRequest.NotRequested)
            {
                return true;
            }

            var workspaceCommand = viewModel.CaseViewWorkspaceViewModel.CloseCaseViewCommand;

            if(workspaceCommand.CanExecute(true))
            {
                // Deferred so the workspace command runs after this close attempt has been
                // refused.
                Dispatcher.BeginInvoke((Action)(() => workspaceCommand.Execute(true)));
            }

            // False keeps the window open; the workspace command does the actual closing.
            return false;
        }
    }
}
