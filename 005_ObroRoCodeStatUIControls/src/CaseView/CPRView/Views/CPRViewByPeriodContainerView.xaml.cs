using System.Windows.Forms;
using ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels;
using AxHost = System.Windows.Forms.AxHost;
using IDataObject = System.Windows.IDataObject;
using DataObject = System.Windows.DataObject;
namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using ObroRo.Common.Presentation.MVVMCore;
    using ObroRo.Common.Presentation.WindowsFormsHosting;
    using AxObroRo.Interop.LifeNetCPRView;
    using ObroRo.Interop.LifeNetCPRView;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    ///     Interaction logic for CPRViewByPeriodContainerView.xaml
    /// </summary>
    public partial class CPRViewByPeriodContainerView : CPRViewContainerControl
    {
        /// <summary>
        ///     Initializes a new instance of the CPRViewByPeriodContainerView class.
        /// </summary>
        public CPRViewByPeriodContainerView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// A right-click inside the ActiveX chart does not reach the grid, so the grid's View menu
        /// is placed and opened by hand.
        /// </summary>
        private void OnRButtonClick(object sender, _ICPRViewContainerEvents_OnRButtonClickEvent e)
        {
            // Right click on the CPR View report tab launches the View menu.
            _containerGrid.ContextMenu.PlacementTarget = _containerGrid;
            _containerGrid.ContextMenu.IsOpen = true;
        }

        /// <summary>Gets the CPRViewer ActiveX control</summary>
        /// <value>The CPRViewer ActiveX control</value>
        protected override ICPRView GetCPRView()
        {
            // Returning the hosted controls here lets the base class load, configure and refresh
            // the chart.
            return (ICPRView)_viewerAxControl.CPRView;
        }

        protected override AxHost GetActiveXControl()
        {
            return _viewerAxControl;
        }

        protected override FreezableWindowsFormsHost GetActiveXHost()
        {
            return _viewerHost;
        }
    }
}
