/*
 * Code-behind that hosts an ActiveX twelve-lead viewer in a Windows Forms host and keeps it in
 * step with the view. Changes to the selected format, type and time adjustment are copied onto the
 * control. The overridden hooks initialize the control, load a device episode with its time
 * adjustment, copy, redraw, and expose the control and its host. A right mouse release on the
 * control opens the WPF context menu, and a left release tries to edit the primary event.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using System.Windows.Controls;
using AxObroRo.Interop.LifeNetTwelveLeadViewCtrl;
using System.Windows.Forms;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.WindowsFormsHosting;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    /// <summary>
    /// Interaction logic for TwelveLeadViewContainerView.xaml
    /// </summary>
    public partial class TwelveLeadViewContainerView
    {
        public TwelveLeadViewContainerView()
        {
            InitializeComponent();
        }

        private void ViewerAxControlRButtonUp(object sender, EventArgs e)
        {
            // show your context menu
            _contextMenu.PlacementTarget = _containerGrid;
            // The menu is placed on the WPF grid because the ActiveX control is a Windows Forms
            // control, not a WPF element.
            _contextMenu.IsOpen = true;
        }

        private void ViewerAxControlLButtonUp(object sender, EventArgs e)
        {
            TryEditPrimaryEvent();
        }

        private void SelectedTwelveLeadFormatChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Null new values are ignored; otherwise the selected EnumLocalizer's underlying enum
            // value goes to the control.
            if (e.NewValue != null)
            {
                _viewerAxControl.Format =
                    ((EnumLocalizer<TwelveLeadFormat>) e.NewValue).Value;
            }
        }

        private void SelectedTwelveLeadTypeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                _viewerAxControl.Type = ((EnumLocalizer<TwelveLeadType>) e.NewValue).Value;
            }
        }

        private void TimeAdjustmentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // The control takes the adjustment in days, so a TimeSpan of 12 hours becomes 0.5.
                _viewerAxControl.DateTimeAdjustment = ((TimeSpan) e.NewValue).TotalDays;
            }
        }

        protected override void InitializeActiveX()
        {
            _viewerAxControl.CtlAutoSize = true;
            // Unlike the change handlers, these casts assume both selections already hold a value.
            _viewerAxControl.Format = ((EnumLocalizer<TwelveLeadFormat>) _selectedTwelveLeadFormat.Value).Value;
            _viewerAxControl.Type = ((EnumLocalizer<TwelveLeadType>) _selectedTwelveLeadType.Value).Value;
        }

        protected override void LoadDeviceEpisode(IDeviceEpisode episode, IDevicePatientRecordEntity dprEntity)
        {
            _viewerAxControl.LoadPDO(episode);
            // Uses the same day unit as TimeAdjustmentChanged.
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
