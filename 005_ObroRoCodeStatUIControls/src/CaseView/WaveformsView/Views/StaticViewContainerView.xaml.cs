/*
 * Hosts an ActiveX static waveform viewer in WPF and connects it to the base view. A loaded
 * episode is attached to the control along with the record's time adjustment in days. Copy and
 * redraw requests go straight to the control. Right-clicks open the context menu over the grid,
 * and left-clicks try to edit the primary event.
 */
using AxObroRo.Interop.LifeNetStaticViewCtrl;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.WindowsFormsHosting;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Windows;
using Grid = System.Windows.Controls.Grid;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    public partial class StaticViewContainerView
    {
        public StaticViewContainerView()
        {
            InitializeComponent();
        }

        private void ViewerAxControlRButtonUp(object sender, EventArgs e)
        {
            _contextMenu.PlacementTarget = _containerGrid;
            _contextMenu.IsOpen = true;
        }

        private void ViewerAxControlLButtonUp(object sender, EventArgs e)
        {
            TryEditPrimaryEvent();
        }

        private void TimeAdjustmentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // The control takes the adjustment in days, so the TimeSpan is converted with
                // TotalDays; for example, a 12-hour shift gives 0.5. A null new value leaves the
                // control's adjustment unchanged.
                _viewerAxControl.DateTimeAdjustment = ((TimeSpan)e.NewValue).TotalDays;
            }
        }

        protected override void InitializeActiveX()
        {
            _viewerAxControl.CtlAutoSize = true;
        }

        protected override void LoadDeviceEpisode(IDeviceEpisode episode, IDevicePatientRecordEntity dprEntity)
        {
            _viewerAxControl.AttachPDO(episode);

            // The record's stored adjustment is already in days, the same unit
            // TimeAdjustmentChanged converts to.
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
    }
}
