/*
 * Hosts an ActiveX CPR viewer inside a WPF-hosted Windows Forms host. Through overrides it hands
 * the base view the control, its host and the control's CPRView object cast to ICPRView. A
 * right-click raised by the ActiveX control opens the container grid's WPF context menu.
 */
using AxObroRo.Interop.LifeNetCPRView;
using ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.WindowsFormsHosting;
using ObroRo.Interop.LifeNetCPRView;
using System.Windows;
using Grid = System.Windows.Controls.Grid;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.Views
{
    public partial class CPRViewByMinuteContainerView
    {
        public CPRViewByMinuteContainerView()
        {
            InitializeComponent();
        }

        private void OnRButtonClick(object sender, _ICPRViewContainerEvents_OnRButtonClickEvent e)
        {
            // The right-click arrives as an ActiveX event rather than a WPF mouse event, so the
            // menu's placement target is set to the grid before opening to position it there.
            _containerGrid.ContextMenu.PlacementTarget = _containerGrid;
            _containerGrid.ContextMenu.IsOpen = true;
        }

        protected override ICPRView GetCPRView()
        {
            // The explicit cast throws InvalidCastException if the control's CPRView object does
            // not implement ICPRView.
            return (ICPRView)_viewerAxControl.CPRView;
        }

        protected override System.Windows.Forms.AxHost GetActiveXControl()
        {
            return _viewerAxControl;
        }

        protected override FreezableWindowsFormsHost GetActiveXHost()
        {
            return _viewerHost;
        }
    }
}
