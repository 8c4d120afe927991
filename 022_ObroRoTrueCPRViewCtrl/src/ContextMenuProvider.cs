/*
 * Builds one fixed list of context-menu entries for each TrueCPR waveform channel and serves the
 * lists through a lookup keyed by channel. The static constructor fills one read-only list per
 * channel through CreateItemsForWaveform, and MenuItems wraps those lists in a dictionary the
 * first time it is read. Each entry pairs a WaveformMenuItem (channel, command, optional scaling
 * argument) with its localized caption. WaveformMenuItem also carries a box count and min/max
 * values that callers can set for custom scaling.
 */
using ObroRo.Common.Presentation.Core;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRViewCtrl.Enumerations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObroRo.TrueCPRViewCtrl
{
    internal class ContextMenuProvider
    {
        #region Private fields

        /// <summary>
        /// Assigned in the static constructor. The language runs that constructor before any static
        /// member is used, so MenuItems always sees these lists filled.
        /// </summary>
        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> RecoilItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> DepthItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> RatelItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> ForceItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> ChestHeightHMethodItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> ChestHeightXDimensionItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> ChestHeightPeaksHMethodItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> ChestHeightPeaksXDimensionItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> ChestHeightRatioHMethodItems;

        private static readonly ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> ChestHeightRatioXDimensionItems;

        /// <summary>
        /// Null until MenuItems is first read; after that the same dictionary instance is returned.
        /// </summary>
        private static Dictionary<TrueCPRChannel, ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>>> _menuItems;
        #endregion

        #region Public and internal members

        internal static Dictionary<TrueCPRChannel, ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>>> MenuItems
        {
            get
            {
                // Holds exactly the ten channels listed below. Looking up any other channel with
                // the indexer throws KeyNotFoundException.
                return _menuItems ??
                    (_menuItems = new Dictionary<TrueCPRChannel, ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>>>
                    {
                        {TrueCPRChannel.RecoilIndication, RecoilItems},
                        {TrueCPRChannel.Depth, DepthItems},
                        {TrueCPRChannel.Rate, RatelItems},
                        {TrueCPRChannel.Force, ForceItems},
                        {TrueCPRChannel.ChestHeight_Hmethod, ChestHeightHMethodItems},
                        {TrueCPRChannel.ChestHeight_Xdimension, ChestHeightXDimensionItems},
                        {TrueCPRChannel.ChestHeightPeaks_Hmethod, ChestHeightPeaksHMethodItems},
                        {TrueCPRChannel.ChestHeightPeaks_Xdimension, ChestHeightPeaksXDimensionItems},
                        {TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod, ChestHeightRatioHMethodItems},
                        {TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension, ChestHeightRatioXDimensionItems},
                    }); 
            }
        }

        #endregion

        #region Static constructor

        static ContextMenuProvider()
        {
            RecoilItems = CreateItemsForWaveform(TrueCPRChannel.RecoilIndication);

            DepthItems = CreateItemsForWaveform(TrueCPRChannel.Depth);

            // Rate is the only channel with enum-based entries: one ScaleByEnum item per
            // CompressionRateScale value, captioned by ToLocalizedString. It has no custom scaling
            // item. With the two scales handled in ToLocalizedString, the list is the 0–200 entry,
            // the 50–150 entry, then Hide.
            RatelItems = CreateItemsForWaveform(
                TrueCPRChannel.Rate,
                false,
                typeof(CompressionRateScale),
                i => ((CompressionRateScale) i).ToLocalizedString());

            // Force and all chest-height channels get Custom scaling followed by Hide. Recoil and
            // depth get Hide only.
            ForceItems = CreateItemsForWaveform(TrueCPRChannel.Force, customScaling:true);

            ChestHeightHMethodItems = CreateItemsForWaveform(TrueCPRChannel.ChestHeight_Hmethod, customScaling:true);

            ChestHeightXDimensionItems = CreateItemsForWaveform(TrueCPRChannel.ChestHeight_Xdimension, customScaling:true);

            ChestHeightPeaksHMethodItems = CreateItemsForWaveform(TrueCPRChannel.ChestHeightPeaks_Hmethod, customScaling:true);

            ChestHeightPeaksXDimensionItems = CreateItemsForWaveform(TrueCPRChannel.ChestHeightPeaks_Xdimension, customScaling:true);

            ChestHeightRatioHMethodItems = CreateItemsForWaveform(TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod, customScaling:true);

            ChestHeightRatioXDimensionItems = CreateItemsForWaveform(TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension, customScaling:true);
        }

        /// <summary>
        /// Fixes the menu order: enum scale entries first, then the optional custom scaling entry,
        /// then Hide, which is always last. Enum entries are added only when both enumType and
        /// toLocalizedString are given; if either is null, they are skipped.
        /// </summary>
        static ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> CreateItemsForWaveform(
            TrueCPRChannel waveform,
            bool customScaling = false,
            Type enumType = null,
            Func<int, string> toLocalizedString = null)
        {
            IList<SelectableEnumLocalizer<WaveformMenuItem>> waveformMenuItems;
            
            if (enumType != null && toLocalizedString != null)
            {
                // Cast<int> unboxes each enum value as int, so an enum with another underlying
                // type throws InvalidCastException. The menu order follows the order that
                // Enum.GetValues returns.
                var intList = Enum.GetValues(enumType).Cast<int>();
                // Materialised with ToList so that the custom scaling and Hide entries can be
                // appended afterwards.
                waveformMenuItems = intList.Select(
                    i => 
                        new SelectableEnumLocalizer<WaveformMenuItem>(
                            new WaveformMenuItem(waveform, WaveformCommand.ScaleByEnum, i), toLocalizedString(i))).ToList();
            }
            else
            {
                // A capacity of 2 matches the most this branch can hold: custom scaling plus Hide.
                waveformMenuItems = new List<SelectableEnumLocalizer<WaveformMenuItem>>(2);
            }

            if (customScaling)
            {
                waveformMenuItems.Add(new SelectableEnumLocalizer<WaveformMenuItem>(new WaveformMenuItem(waveform, WaveformCommand.ScaleByCustomParameters), Properties.Resources.MenuItemCustomScaling));
            }
            
            waveformMenuItems.Add(new SelectableEnumLocalizer<WaveformMenuItem>(new WaveformMenuItem(waveform, WaveformCommand.Hide), Properties.Resources.MenuItemHide));
            
            // Callers cannot add or remove entries through the wrapper. The WaveformMenuItem
            // objects themselves stay settable and are the same instances for every reader of
            // MenuItems.
            return new ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>>(waveformMenuItems);
        }

        #endregion
    }
    
    /// <summary>
    /// Menu items for TrueCPR waveforms.
    /// </summary>
    public class WaveformMenuItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObroRo.TrueCPRViewCtrl.WaveformMenuItem"/> class.
        /// </summary>
        /// <param name="waveform">The waveform.</param>
        /// <param name="command">The command.</param>
        internal WaveformMenuItem(TrueCPRChannel waveform, WaveformCommand command)
        {
            Waveform = waveform;
            Command = command;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObroRo.TrueCPRViewCtrl.WaveformMenuItem"/> class.
        /// </summary>
        /// <param name="waveform">The waveform.</param>
        /// <param name="command">The command.</param>
        /// <param name="scalingArgument">The scaling argument (if applicable).</param>
        internal WaveformMenuItem(TrueCPRChannel waveform, WaveformCommand command, int scalingArgument) : this(waveform, command)
        {
            // Only ScaleByEnum entries use this constructor; they store the enum value as an int.
            // Items built with the two-argument constructor keep ScalingArgument at 0.
            ScalingArgument = scalingArgument;
        }

        #region Public and internal properties

        /// <summary>
        /// Gets the displayed waveform.
        /// </summary>
        public TrueCPRChannel Waveform { get; internal set; }

        /// <summary>
        /// Gets the activated command.
        /// </summary>
        public WaveformCommand Command { get; private set; }

        /// <summary>
        /// Gets the scaling argument (if applicable).
        /// </summary>
        public int ScalingArgument { get; private set; }

        /// <summary>
        /// Gets or sets the subdividing boxes count used by user defined scaling strategy.
        /// </summary>
        public int ScalingBoxCount { get; set; }

        /// <summary>
        /// Gets or sets the minimal value used by  used defined scaling strategy.
        /// </summary>
        public int ScalingMinValue { get; set; }

        /// <summary>
        /// Gets or sets the maximal value used by  used defined scaling strategy.
        /// </summary>
        public int ScalingMaxValue { get; set; }

        #endregion
    }
}
