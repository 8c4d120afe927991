/*
 * Hosts an ActiveX trend viewer inside a Windows Forms host and plugs it into the shared viewer
 * container base. It supplies the control, its host, and the actions for setup, loading an
 * episode, copying and redrawing. Loading attaches the device episode and applies the record's
 * time adjustment in days. Later adjustment changes arrive as a TimeSpan and are converted to
 * days. Releasing the right mouse button on the ActiveX control opens the WPF context menu over
 * the container grid.
 */
using System;
using System.Windows;
using AxObroRo.Interop.LifeNetTrendView;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.WindowsFormsHosting;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    public partial class TrendViewContainerView : ViewerContainerControl
    {
        public TrendViewContainerView()
        {
            InitializeComponent();
        }

        private void ViewerAxControlRButtonUp(object sender, EventArgs e)
        {
            // The menu is anchored to the WPF grid, because the hosted ActiveX control is not a
            // WPF element and cannot serve as a placement target.
            _contextMenu.PlacementTarget = _containerGrid;
            _contextMenu.IsOpen          = true;
        }

        private void TimeAdjustmentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null new value leaves the control's current adjustment unchanged. For example, a
            // TimeSpan of 12 hours is passed as 0.5 days.
            if (e.NewValue != null)
            {
                _viewerAxControl.DateTimeAdjustment = ((TimeSpan)e.NewValue).TotalDays;
            }
        }

        #region Overrides of ViewerContainerControl

        protected override void InitializeActiveX()
        {
            _viewerAxControl.CtlAutoSize = true;
        }

        protected override void LoadDeviceEpisode(IDeviceEpisode episode, IDevicePatientRecordEntity dprEntity)
        {
            _viewerAxControl.AttachPDO(episode);
            _viewerAxControl.DateTimeAdjustment = dprEntity.ActualTimeAdjustmentInDays;
        }

        protected override void CopyContentToClipboard()
        {
            _viewerAxControl.Copy();
        }

        protected override void RedrawContent()
        {
            _viewerAxControl.Refresh();
        }

        protected override System.Windows.Forms.AxHost GetActiveXControl()
        {
            return _viewerAxControl;
        }

        protected override FreezableWindowsFormsHost GetActiveXHost()
        {
            return _viewerHost;
        }

        #endregion
    }
}
