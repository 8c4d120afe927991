/*
 * Hosts an ActiveX continuous-waveform viewer inside a WPF view and connects it to a
 * ContinuousViewContainerViewModel. LoadDeviceEpisode attaches the primary, additional and
 * secondary episodes to the control, then gives the view model an adapter around the control.
 * UnloadDeviceEpisode takes that adapter back before detaching the episodes. Mouse events from the
 * control go through HitTest, which turns the raw hit into device time, annotation, channel and
 * lead values. The result then goes to the view model or opens a context menu. HitTest reads the
 * time adjustment and timeline bounds from the view model recorded at attach time, so it relies on
 * an episode having been loaded.
 */
#pragma warning disable 1591

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    using System;
    using System.Linq;
    using System.Media;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CaseView.WaveformsView.ViewModels;
    using CaseView.Resources;
    using CodeStatDataModel.Entities.Abstract;
    using CodeStatDataModel.Entities.Structures;
    using ObroRo.Common.Presentation.WindowsFormsHosting;
    using Interop.LifeNetContViewCtrl;
    using Interop.LifeNetViewerConfig;
    using CodeStatDataModel.BusinessLogic.RegionAllocation;
    using Interop.LifenetInterfaceDefs;
    using CodeStatDataModel.BusinessLogic;
    using AxObroRo.Interop.LifeNetContViewCtrl;

    public partial class ContinuousViewContainerView : ViewerContainerControl
    {
        /// <summary>
        /// The view model that currently holds the adapter. It is set only by
        /// AttachControlToViewModel and cleared only by DetachControlFromViewModel, so at most one
        /// view model refers to the control at a time.
        /// </summary>
        private ContinuousViewContainerViewModel _viewModelWithControlSet;

        public ContinuousViewContainerView()
        {
            this.InitializeComponent();
            // A context menu is not part of the view's visual tree, so it does not inherit the
            // view's name scope. Sharing the view's scope lets name-based bindings inside the menu
            // find the view's named elements.
            NameScope.SetNameScope(this.WaveformContextMenu, NameScope.GetNameScope(this));
        }

        /// <summary>
        /// Asks the control what lies under the pointer, maps the hit time to device time, and
        /// reads the hit elements according to the pointer state.
        /// </summary>
        private ViewerHitTestInfo HitTest()
        {
            DateTime hitTime;
            PointerState pointerState;
            object hitElement, hitActiveElement;

            int? visibleAnnotationId = null;
            RegionId? selectedChannel = null;
            Lead_Type? selectedLeadType = null;

            _viewerAxControl.HitTestEx(out hitTime, out pointerState, out hitElement, out hitActiveElement);

            DateTime? deviceTime = TimeHelper.AdjustedToDevice(hitTime, this._viewModelWithControlSet.TimeAdjustment.TotalDays);

            // Device time is kept only when the pointer is in its normal state and the time falls
            // inside the timeline bounds. If the time is already null, the lifted comparisons are
            // false and it stays null.
            if (deviceTime < _viewModelWithControlSet.TimelineBounds.StartTime ||
                deviceTime > _viewModelWithControlSet.TimelineBounds.EndTime ||
                pointerState != PointerState.PS_Normal)
            {
                deviceTime = null;
            }

            switch (pointerState)
            {
                case PointerState.PS_Normal:
                    // In the normal state the hit element is cast straight to int. The value
                    // int.MinValue means no annotation is under the pointer, so a hit returning
                    // int.MinValue gives a null EventId.
                    visibleAnnotationId = (int)hitElement;
                    if (visibleAnnotationId == int.MinValue)
                    {
                        visibleAnnotationId = null;
                    }
                    break;
                case PointerState.PS_OnRegion:
                case PointerState.PS_OnChannelSeparator:
                    // Here the elements are type-checked before casting, so a non-int element
                    // leaves the channel or lead type null instead of throwing.
                    if (hitElement is int)
                    {
                        selectedChannel = (RegionId)hitElement;
                    }
                    if (hitActiveElement is int)
                    {
                        selectedLeadType = (Lead_Type)hitActiveElement;
                    }
                    break;
            }

            return new ViewerHitTestInfo()
                       {
                           PointerState = pointerState,
                           DeviceTime = deviceTime,
                           EventId = visibleAnnotationId,
                           Channel = selectedChannel,
                           LeadType = selectedLeadType,
                           IsCtrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)
                       };
        }

        /// <summary>
        /// Picks the menu from the pointer state: the waveform menu on the trace, the lead menu on
        /// a region or channel separator, and an empty waveform menu otherwise.
        /// </summary>
        private void ViewerAxControlRButtonClick(object sender, _DContViewerCtl_OnRButtonClickEvent e)
        {
            var hitTestInfo = this.HitTest();

            switch (hitTestInfo.PointerState)
            {
                case PointerState.PS_Normal:
                    // The normal pointer state is expected to carry a device time; without one the
                    // menu opens with no clicked time.
                    if (!hitTestInfo.DeviceTime.HasValue)
                    {
                        this.ShowWaveformMenu(hitTestInfo.EventId, null);
                        break;
                    }
                    this.ShowWaveformMenu(hitTestInfo.EventId, hitTestInfo.DeviceTime.Value);
                    break;

                case PointerState.PS_OnRegion:
                case PointerState.PS_OnChannelSeparator:
                    // The lead menu opens only when both the channel and the lead type were
                    // resolved; otherwise the click shows nothing.
                    if (hitTestInfo.Channel.HasValue && hitTestInfo.LeadType.HasValue)
                    {
                        this.ShowLeadMenu(hitTestInfo.Channel.Value, hitTestInfo.LeadType.Value);
                    }
                    break;

                default:
                    this.ShowWaveformMenu(null, null);
                    break;
            }
        }

        /// <summary>
        /// Sets the menu items' command parameters and opens the menu declared for the view.
        /// </summary>
        private void ShowWaveformMenu(int? selectedEventId, DateTime? positionDeviceTime)
        {
            this.DeleteEventMenuItem.CommandParameter = selectedEventId;

            // An event id takes precedence over a time. With event 7 and a time, the descriptor is
            // built from 7; with only a time, it is built from the time; with neither, it is null.
            this.SetCprPauseMenuItem.CommandParameter = selectedEventId.HasValue
                ? new WaveformPositionDescriptor(selectedEventId.Value)
                : (positionDeviceTime.HasValue
                    ? new WaveformPositionDescriptor(positionDeviceTime.Value)
                    : null);

            this.WaveformContextMenu.PlacementTarget = this._containerGrid;
            this.WaveformContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Builds a new menu on each click from the DataContext view model: scale choices, then a
        /// separator, then the hide item.
        /// </summary>
        private void ShowLeadMenu(RegionId channel, Lead_Type leadType)
        {
            var vm = this.DataContext as ContinuousViewContainerViewModel;
            if (vm == null)
            {
                return;
            }

            var leadMenu = new ContextMenu() { PlacementTarget = this._containerGrid };

            LoadLeadScalesMenu(vm, leadMenu, leadType);

            // Hide this lead option
            var hideLeadMenuItem = new MenuItem()
                                       {
                                             Header = LocalizableCaseViewStrings.ViewContainerMenuItemHideChannel
                                       };
            // The handler captures this view model and channel at the moment the menu is built.
            hideLeadMenuItem.Click += (sender, args) => HideChannel(vm, channel);

            leadMenu.Items.Add(hideLeadMenuItem);

            leadMenu.IsOpen = true;
        }

        private static void LoadLeadScalesMenu(ContinuousViewContainerViewModel viewModel, ContextMenu leadMenu, Lead_Type leadType)
        {
            // SingleOrDefault throws if more than one scale selection matches the lead type.
            // Take(2) stops counting after two options, so scale items appear only when there are
            // at least two choices to pick from.
            var scaleSelectionVM = viewModel.ScaleSelectionViewModels.SingleOrDefault(s => leadType.IsOfType(s.SignalType));

            if (scaleSelectionVM == null
                || scaleSelectionVM.ScaleOptions.Take(2).Count() < 2)
            {
                return;
            }

            foreach (var scaleRef in scaleSelectionVM.ScaleOptions)
            {
                if (scaleRef != null)
                {
                    var menuItem = new MenuItem()
                    {
                        Header = scaleRef,
                        IsChecked = scaleRef == scaleSelectionVM.SelectedScale
                    };
                    // Gives each click handler its own scale reference, so clicking an item
                    // selects that item's scale.
                    var scaleRefCopy = scaleRef;
                    menuItem.Click += (sender, args) => scaleSelectionVM.SelectedScale = scaleRefCopy;
                    leadMenu.Items.Add(menuItem);
                }
            }
            // Added only after scale items, because of the early return above, so a lead with
            // fewer than two scales shows just the hide item.
            leadMenu.Items.Add(new Separator());
        }

        private static void HideChannel(ContinuousViewContainerViewModel viewModel, RegionId channel)
        {
            // Single throws unless exactly one channel view model matches the channel.
            var channelControlViewModel = viewModel.ChannelControlViewModels.Single(x => x.Channel == channel);

            channelControlViewModel.IsShown = false;
        }

        /// <summary>
        /// Attaches the primary episode with the view model's ECG filter id, or an empty id when
        /// there is no view model, and registers the time adjustment under the primary record's
        /// runtime id.
        /// </summary>
        protected override void LoadDeviceEpisode(IDeviceEpisode episode, IDevicePatientRecordEntity dprEntity)
        {
            var viewModel = this.DataContext as ContinuousViewContainerViewModel;
            var ecgFilterId = viewModel != null ? viewModel.EcgFilterId : String.Empty;

            _viewerAxControl.AttachPDO(episode, dprEntity.Id.Runtime,
                                        PDOStatus.PDOStatus_Primary, ecgFilterId);

            _viewerAxControl.SetDateTimeAdjustment(dprEntity.Id.Runtime, dprEntity.ActualTimeAdjustmentInDays);

            // Overlay any additional device episodes
            if (viewModel != null)
            {
                foreach (var additionalDeviceEpisodeRef in viewModel.AdditionalDeviceEpisodes)
                {
                    // Additional episodes are attached under the primary record's runtime id with
                    // no ECG filter.
                    _viewerAxControl.AttachPDO(additionalDeviceEpisodeRef.Value, dprEntity.Id.Runtime,
                                                PDOStatus.PDOStatus_Additional, String.Empty);
                }
            }

            // Attach the secondary report if we have one.
            if (viewModel != null && viewModel.SecondaryReport != null)
            {
                // The secondary episode reference is disposed as soon as AttachPDO returns.
                using (var secondaryEpisodeRef = viewModel.SecondaryReport.CreateDeviceEpisodeReference())
                {
                    _viewerAxControl.AttachPDO(
                        secondaryEpisodeRef.Value, viewModel.SecondaryReport.ParentDevicePatientRecord.Id.Runtime,
                        PDOStatus.PDOStatus_Secondary, String.Empty);
                }
            }

			// The adapter is handed over last, after all episodes are attached to the control.
			if (viewModel != null)
				AttachControlToViewModel(viewModel, (ReferencingEntityId)dprEntity.Id);
        }

        /// <summary>
        /// The view model loses the adapter before the control drops its episodes, so the view
        /// model cannot reach the control while it has no episodes attached.
        /// </summary>
        protected override void UnloadDeviceEpisode()
        {
            this.DetachControlFromViewModel();
            _viewerAxControl.DetachPDOs();
        }

		private void AttachControlToViewModel(ContinuousViewContainerViewModel viewModel, ReferencingEntityId primaryDprId)
		{
            // Clears any earlier view model first, so only the new one holds the adapter.
            this.DetachControlFromViewModel();

			viewModel.SetContinuousViewer(new ContinuousViewerAdapter(_viewerAxControl, primaryDprId));

			_viewModelWithControlSet = viewModel;
		}

		private void DetachControlFromViewModel()
		{
			if (_viewModelWithControlSet != null)
			{
				_viewModelWithControlSet.SetContinuousViewer(null);
				_viewModelWithControlSet = null;
			}
		}

        protected override void CopyContentToClipboard()
        {
            _viewerAxControl.Copy();
        }

        protected override void RedrawContent()
        {
            // Resets calibration before refreshing, so the redraw uses the reset calibration.
            _viewerAxControl.ResetCalibration();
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

        protected override void InitializeActiveX()
        {
            // Turns on highlighting for CPR pause and shock annotations once the control is
            // created.
            _viewerAxControl.set_HighlightAnnotation(
                (int)AnnotationId.CPRPause,
                true);

            _viewerAxControl.set_HighlightAnnotation(
                (int)AnnotationId.Shock,
                true);
        }

        private void ViewerAxControlLButtonClick(object sender, _DContViewerCtl_OnLButtonClickEvent e)
        {
            this.ProcessUserAction(ViewerUserAction.WaveformClicked);
        }

        private void ViewerAxControlLButtonDown(object sender, EventArgs e)
        {
            this.ProcessUserAction(ViewerUserAction.ButtonDown);
        }

        private void ViewerAxControlLButtonUp(object sender, EventArgs e)
        {
            this.ProcessUserAction(ViewerUserAction.ButtonUp);
        }

        private void ViewerAxControlCursorUpdatingRequested(object sender, EventArgs e)
        {
            this.ProcessUserAction(ViewerUserAction.CursorMoved);
        }

        /// <summary>
        /// Hit-tests the pointer and passes the action to the DataContext view model, together with
        /// a callback that lets the view model set the control's cursor. A system beep plays when
        /// the view model reports that no action was performed.
        /// </summary>
        private void ProcessUserAction(ViewerUserAction action)
        {
            var viewModel = this.DataContext as ContinuousViewContainerViewModel;

            if (viewModel == null)
            {
                return;
            }

            ViewerHitTestInfo hitTestInfo = this.HitTest();

            bool performedAction;
            viewModel.ProcessUserAction(action, hitTestInfo,
                cursorId => _viewerAxControl.SetCursor(cursorId), out performedAction);

            if (!performedAction)
            {
                SystemSounds.Beep.Play();
            }
        }

        private void IsCPREventCEditModeSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool)
            {
                // Only a bool new value changes the highlight for this edit annotation; any other
                // value is ignored.
                _viewerAxControl.set_HighlightAnnotation((int)AnnotationId.CPRCompressEdit, (bool)e.NewValue);
            }
        }

        private void IsCPREventVEditModeSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool)
            {
                _viewerAxControl.set_HighlightAnnotation((int)AnnotationId.CPRPauseEdit, (bool)e.NewValue);
            }
        }
    }
}
