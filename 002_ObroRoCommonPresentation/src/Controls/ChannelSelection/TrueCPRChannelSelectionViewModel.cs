/*
 * Holds on/off state for ten CPR display channels: a recoil bar plus depth, rate, force and six
 * chest-height waveforms. The constructor picks initial visibility from feature settings fetched
 * through the service locator. Each property setter raises ChannelVisibilityChanged when its value
 * really changes. SelectedChannels turns the current flags into an ordered channel sequence.
 * SelectTrueCPRChannel lets callers switch one channel by enum value, but only for channels the
 * feature settings allow. When constructed with limitChannelNumber, a running count of visible
 * waveforms drives IsNewChannelAllowed, which turns false once six are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Common.Presentation.Controls.ChannelSelection
{
    /// <summary>
    /// ViewModel for true CPR channel selection control
    /// </summary>
    public class TrueCPRChannelSelectionViewModel : AsyncViewModel
    {
        // max amount of visible channels if limit is enabled
        private const int MaxVisibleChannelCount = 6;

        /// <summary>
        /// Backing flags for the ten channels; each is exposed through a property of the same name
        /// and listed by SelectedChannels when true.
        /// </summary>
        private bool _recoilBarVisible;
        private bool _depthWaveformVisible;
        private bool _rateWaveformVisible;
        private bool _forceWaveformVisible;
        private bool _chestHeightHMethodWaveformVisible;
        private bool _chestHeightXDimensionWaveformVisible;
        private bool _chestHeightPeakHMethodWaveformVisible;
        private bool _chestHeightPeakXDimensionWaveformVisible;
        private bool _chestHeightRatioHMethodWaveformVisible;
        private bool _chestHeightRatioXDimensionWaveformVisible;

        /// <summary>
        /// Starts true; with the limit on, only two counted waveforms are visible at construction,
        /// which is below MaxVisibleChannelCount.
        /// </summary>
        private bool _isNewChannelAllowed = true;
        /// <summary>
        /// Assumes depth and rate are the only counted channels visible at start. That holds when
        /// the limit is on, since the constructor then keeps force and chest-height channels off;
        /// the recoil bar is never counted.
        /// </summary>
        private int _visibleChannelCount = 2;
        /// <summary>
        /// Fixed at construction; when false, visibility changes never touch the count or
        /// IsNewChannelAllowed.
        /// </summary>
        private readonly bool _limitChannelNumber;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public TrueCPRChannelSelectionViewModel(bool limitChannelNumber = false)
        {
            // The implicit base call reaches AsyncViewModel with no manager, so it creates its own
            // AsyncTaskManager whose failures are passed to ProcessException.
            _limitChannelNumber = limitChannelNumber;

            // Feature settings are read once here, so this instance does not follow later
            // configuration changes.
            var lsConfig = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings;

            IsRecoilEnabled = lsConfig.FeatureInfo.FeatureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.DisplayRecoilData);
            IsPhysioOnlyViewEnabled = lsConfig.FeatureInfo.TrueCPRPhysioOnlyViewEnabled;

            // The recoil bar starts visible only if the recoil feature key is enabled; depth and
            // rate always start visible.
            _recoilBarVisible = IsRecoilEnabled;
            _depthWaveformVisible = true;
            _rateWaveformVisible = true;

            // Force and chest-height channels start visible only when the physio-only view is
            // enabled and the count limit is off. Example: with the limit off, physio on and
            // recoil on, all ten channels start visible. With the limit on, only recoil (if
            // enabled), depth and rate start visible.
            _forceWaveformVisible = !_limitChannelNumber && IsPhysioOnlyViewEnabled;
            _chestHeightHMethodWaveformVisible = !_limitChannelNumber && IsPhysioOnlyViewEnabled;
            _chestHeightXDimensionWaveformVisible = !_limitChannelNumber && IsPhysioOnlyViewEnabled;
            _chestHeightPeakHMethodWaveformVisible = !_limitChannelNumber && IsPhysioOnlyViewEnabled;
            _chestHeightPeakXDimensionWaveformVisible = !_limitChannelNumber && IsPhysioOnlyViewEnabled;
            _chestHeightRatioHMethodWaveformVisible = !_limitChannelNumber && IsPhysioOnlyViewEnabled;
            _chestHeightRatioXDimensionWaveformVisible = !_limitChannelNumber && IsPhysioOnlyViewEnabled;
        }
        #endregion

        #region Events
        /// <summary>
        /// Event for channel visibility change
        /// </summary>
        public event EventHandler ChannelVisibilityChanged;

        /// <summary>
        /// Invokes Channel visibility changed event
        /// </summary>
        public void InvokeChannelVisibilityChanged()
        {
            // Copying the delegate to a local first means a subscriber that removes itself between
            // the null check and the call cannot cause a null invocation.
            var handler = ChannelVisibilityChanged;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Recoil bar visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "true")]
        public bool RecoilBarVisible
        {
            get { return _recoilBarVisible; }
            set
            {
                // The event is raised only when ChangeValueProperty reports a change. Unlike the
                // other setters, this one does not call ChangeVisibleValueCount, so the recoil bar
                // never counts toward the six-channel limit.
                if(ChangeValueProperty("RecoilBarVisible", ref _recoilBarVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                }
            }
        }

        /// <summary>
        /// Depth waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "true")]
        public bool DepthWaveformVisible
        {
            get { return _depthWaveformVisible; }
            set
            {
                // The count is adjusted only after a real change, so setting a flag to its current
                // value leaves _visibleChannelCount untouched. The event is raised before the
                // count is updated, so handlers still see the previous IsNewChannelAllowed.
                if(ChangeValueProperty("DepthWaveformVisible", ref _depthWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// Rate waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "true")]
        public bool RateWaveformVisible
        {
            get { return _rateWaveformVisible; }
            set
            {
                if(ChangeValueProperty("RateWaveformVisible", ref _rateWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// Force waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ForceWaveformVisible
        {
            get { return _forceWaveformVisible; }
            set
            {
                if(ChangeValueProperty("ForceWaveformVisible", ref _forceWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// ChestHeightHMethodWaveformVisible waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ChestHeightHMethodWaveformVisible
        {
            get { return _chestHeightHMethodWaveformVisible; }
            set
            {
                if(ChangeValueProperty("ChestHeightHMethodWaveformVisible", ref _chestHeightHMethodWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// ChestHeightXDimensionWaveformVisible waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ChestHeightXDimensionWaveformVisible
        {
            get { return _chestHeightXDimensionWaveformVisible; }
            set
            {
                if(ChangeValueProperty("ChestHeightXDimensionWaveformVisible", ref _chestHeightXDimensionWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// ChestHeightPeakHMethodWaveformVisible waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ChestHeightPeakHMethodWaveformVisible
        {
            get { return _chestHeightPeakHMethodWaveformVisible; }
            set
            {
                if(ChangeValueProperty("ChestHeightPeakHMethodWaveformVisible", ref _chestHeightPeakHMethodWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// ChestHeightPeakXDimensionWaveformVisible waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ChestHeightPeakXDimensionWaveformVisible
        {
            get { return _chestHeightPeakXDimensionWaveformVisible; }
            set
            {
                if(ChangeValueProperty("ChestHeightPeakXDimensionWaveformVisible", ref _chestHeightPeakXDimensionWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// ChestHeightRatioHMethodWaveformVisible waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ChestHeightRatioHMethodWaveformVisible
        {
            get { return _chestHeightRatioHMethodWaveformVisible; }
            set
            {
                if(ChangeValueProperty("ChestHeightRatioHMethodWaveformVisible", ref _chestHeightRatioHMethodWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// ChestHeightRatioXDimensionWaveformVisible waveform visibility
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue = "false")]
        public bool ChestHeightRatioXDimensionWaveformVisible
        {
            get { return _chestHeightRatioXDimensionWaveformVisible; }
            set
            {
                if(ChangeValueProperty("ChestHeightRatioXDimensionWaveformVisible", ref _chestHeightRatioXDimensionWaveformVisible, value))
                {
                    InvokeChannelVisibilityChanged();
                    ChangeVisibleValueCount(value);
                }
            }
        }

        /// <summary>
        /// Whether recoil is enabled in the lifesigns settings or not
        /// </summary>
        public bool IsRecoilEnabled { get; set; }

        /// <summary>
        /// Whether physio only view is enabled in the lifesigns settings or not
        /// </summary>
        public bool IsPhysioOnlyViewEnabled { get; set; }

        /// <summary>
        /// Selected channels
        /// </summary>
        public IEnumerable<TrueCPRChannel> SelectedChannels
        {
            get
            {
                // This is an iterator, so the flags are read each time the sequence is enumerated,
                // not when the property is read; a caller holding the sequence sees later changes.
                if (RecoilBarVisible)
                {
                    yield return TrueCPRChannel.RecoilIndication;
                }
                if (DepthWaveformVisible)
                {
                    yield return TrueCPRChannel.Depth;
                }
                if (RateWaveformVisible)
                {
                    yield return TrueCPRChannel.Rate;
                }
                if (ForceWaveformVisible)
                {
                    yield return TrueCPRChannel.Force;
                }
                // Channels come out in a fixed order: peaks before plain chest height before
                // ratios, with the X-dimension variant ahead of the H-method one. This differs
                // from the declaration order of the fields and properties.
                if (ChestHeightPeakXDimensionWaveformVisible)
                {
                    yield return TrueCPRChannel.ChestHeightPeaks_Xdimension;
                }
                if (ChestHeightPeakHMethodWaveformVisible)
                {
                    yield return TrueCPRChannel.ChestHeightPeaks_Hmethod;
                }
                if (ChestHeightXDimensionWaveformVisible)
                {
                    yield return TrueCPRChannel.ChestHeight_Xdimension;
                }
                if (ChestHeightHMethodWaveformVisible)
                {
                    yield return TrueCPRChannel.ChestHeight_Hmethod;
                }
                if (ChestHeightRatioXDimensionWaveformVisible)
                {
                    yield return TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension;
                }
                if (ChestHeightRatioHMethodWaveformVisible)
                {
                    yield return TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod;
                }
            }
        }

        /// <summary>
        /// Whether new channel can be selected
        /// </summary>
        public bool IsNewChannelAllowed
        {
            get
            {
                return _isNewChannelAllowed;
            }
            set
            {
                // A plain flag: none of the visibility setters reads it, so on its own it does not
                // stop a channel from being turned on.
                ChangeValueProperty("IsNewChannelAllowed", ref _isNewChannelAllowed, value);
            }
        }

        /// <summary>
        /// Used for quicly modifying one channel
        /// </summary>
        public void SelectTrueCPRChannel(TrueCPRChannel trueCPRChannel, bool isSelected)
        {
            // Requests for channels the feature settings hide are ignored; for example, Force
            // cannot be switched when IsPhysioOnlyViewEnabled is false. Each branch goes through
            // the property setter, so events and count updates happen just as for a direct set.
            if (!IsTrueCPRChannelVisible(trueCPRChannel))
            {
                return;
            }

            if (trueCPRChannel == TrueCPRChannel.RecoilIndication)
            {
                RecoilBarVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.Depth)
            {
                DepthWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.Rate)
            {
                RateWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.Force)
            {
                ForceWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeightPeaks_Xdimension)
            {
                ChestHeightPeakXDimensionWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeightPeaks_Hmethod)
            {
                ChestHeightPeakHMethodWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeight_Xdimension)
            {
                ChestHeightXDimensionWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeight_Hmethod)
            {
                ChestHeightHMethodWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension)
            {
                ChestHeightRatioXDimensionWaveformVisible = isSelected;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod)
            {
                ChestHeightRatioHMethodWaveformVisible = isSelected;
            }
        }

        /// <summary>
        /// Repeats the constructor's feature gating: recoil follows IsRecoilEnabled, depth and rate
        /// are always allowed, and the remaining seven follow IsPhysioOnlyViewEnabled. It reads the
        /// current values of those two public properties, so changing them later changes what
        /// SelectTrueCPRChannel accepts.
        /// </summary>
        private bool IsTrueCPRChannelVisible(TrueCPRChannel trueCPRChannel)
        {
            if (trueCPRChannel == TrueCPRChannel.RecoilIndication)
            {
                return IsRecoilEnabled;
            }

            if (trueCPRChannel == TrueCPRChannel.Depth)
            {
                return true;
            }

            if (trueCPRChannel == TrueCPRChannel.Rate)
            {
                return true;
            }

            if (trueCPRChannel == TrueCPRChannel.Force)
            {
                return IsPhysioOnlyViewEnabled;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeightPeaks_Xdimension)
            {
                return IsPhysioOnlyViewEnabled;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeightPeaks_Hmethod)
            {
                return IsPhysioOnlyViewEnabled;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeight_Xdimension)
            {
                return IsPhysioOnlyViewEnabled;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeight_Hmethod)
            {
                return IsPhysioOnlyViewEnabled;
            }

            if (trueCPRChannel == TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension)
            {
                return IsPhysioOnlyViewEnabled;
            }

            // Any enum value not matched above also ends here and yields false.
            return trueCPRChannel == TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod && IsPhysioOnlyViewEnabled;
        }

        private void ChangeVisibleValueCount(bool value)
        {
            // Without the limit, the count is not maintained and stays at its initial 2.
            if (!_limitChannelNumber)
            {
                return;
            }

            // Adds one when a channel is turned on and subtracts one when it is turned off.
            // Example with the limit on: starting at 2, turning on force and three chest-height
            // channels gives 6, so IsNewChannelAllowed becomes false; turning one off gives 5, and
            // it becomes true again.
            _visibleChannelCount += value ? 1 : -1;
            IsNewChannelAllowed = _visibleChannelCount < MaxVisibleChannelCount;
        }

        #endregion
    }
}
