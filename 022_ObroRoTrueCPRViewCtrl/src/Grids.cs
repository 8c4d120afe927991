/*
 * Arranges and draws a fixed stack of TrueCPR grids (recoil, pause, depth, rate, force and
 * chest-height channels, plus a trailing empty grid) that share one ViewerParameters object and
 * one time window. The constructor sets default visibility, vertical scales, target ranges and
 * labels. LayoutForPrinting then fixes each grid's left edge and top, the horizontal box count and
 * the total height. Draw hands every grid the compression list and its sample range, or lead
 * samples read from the device episode for continuous channels. It paints all backgrounds before
 * any foreground, adds the time scale and events, and advances BeginOfInterval for the next strip.
 * DeviceEpisode and Statistics must be set before drawing, and ResetCalibration drops the cached
 * fonts and measurements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using Discovery.LogParser;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.Core;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRStatistics;
using ObroRo.TrueCPRViewCtrl.Properties;
using Point = System.Drawing.PointF;
using RectangleF = ObroRo.CSS.Renderer.ComTypes.RectangleF;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// This class presents common functionality for a collection of grids
    /// </summary>
    internal class Grids
    {
        #region Fields

        /// <summary>
        /// Sentinel put in place of any lead sample equal to DiscoveryLog.NoDataShort, so a missing
        /// sample keeps its meaning after scaling instead of becoming an ordinary number.
        /// </summary>
        internal const double NoDataDouble = 1.8446744073709552E+19;
        private const double CmToInchFactor = 0.3937007874015748;
        /// <summary>
        /// Raw depth values are multiplied by this to give centimetres; for example, 500 becomes 5
        /// cm, and with the inch factor below it becomes about 1.97 in.
        /// </summary>
        private const double DepthFactorCm = 0.01;
        private const double DepthFactorIn = DepthFactorCm * CmToInchFactor;
        /// <summary>
        /// Multiplier applied to raw force lead samples before they are plotted.
        /// </summary>
        private const double ForceFactorLb = 0.01;
        /// <summary>
        /// DrawDots is switched on when one box spans this many seconds or fewer.
        /// </summary>
        private const double DrawDotsScalingThreshold = 2.4;
        private const int MillisecondsInSecond = 1000;
        private const string LabelFontFamily = "MS Shell Dlg";
        private const FontStyle LabelFontStyle = FontStyle.Regular;

        /// <summary>
        /// Depth unit multiplier chosen once in the constructor from the depth unit setting. It is
        /// handed to the depth and chest-height grids on every draw.
        /// </summary>
        private readonly double _depthFactor;
        private readonly RecoilIndicationGrid _recoilIndicationGrid = new RecoilIndicationGrid();
        private readonly PauseIndicationGrid _pauseIndicationGrid = new PauseIndicationGrid();
        private readonly CompressionDepthPeaksGrid _depthGrid = new CompressionDepthPeaksGrid();
        private readonly CompressionRateGrid _rateGrid = new CompressionRateGrid();
        private readonly ForceGrid _forceGrid = new ForceGrid();
        private readonly Grid _chestHeightHMethodGrid = new Grid();
        private readonly Grid _chestHeightXDimensionGrid = new Grid();
        private readonly ChestHeightPeaksGrid _chestHeightPeaksHMethodGrid = new ChestHeightPeaksGrid(ChestHeightPeaksGrid.GridKind.HMethod);
        private readonly ChestHeightPeaksGrid _chestHeightPeaksXDimensionGrid = new ChestHeightPeaksGrid(ChestHeightPeaksGrid.GridKind.XDimension);
        private readonly ChestHeightPeaksGrid _chestHeightRatioHMethodGrid = new ChestHeightPeaksGrid(ChestHeightPeaksGrid.GridKind.HMethodRatio);
        private readonly ChestHeightPeaksGrid _chestHeightRatioXDimensionGrid = new ChestHeightPeaksGrid(ChestHeightPeaksGrid.GridKind.XDimensionRatio);
        /// <summary>
        /// Bottom grid with zero vertical boxes. It is positioned and drawn like the others but is
        /// not in the Waveforms map, so it cannot be scaled, hidden through the channel methods or
        /// hit-tested.
        /// </summary>
        private readonly EmptyGrid _emptyGrid = new EmptyGrid();
        /// <summary>
        /// Event markers drawn over the grid stack outside summary mode.
        /// </summary>
        private readonly Events _events = new Events();
        private readonly ObroRo.CSS.Renderer.LNGdiObjectsFactory.GdiObjectsFactory _gdiObjectsFactory = new ObroRo.CSS.Renderer.LNGdiObjectsFactory.GdiObjectsFactory();
        /// <summary>
        /// Power-on time of the current episode, used to align BeginOfInterval to box boundaries
        /// and to turn times into sample numbers; DateTime.MinValue until DeviceEpisode is
        /// assigned.
        /// </summary>
        private DateTime _powerOnDateTime;
        /// <summary>
        /// Top-left corner and width of the printing rectangle, recorded by LayoutForPrinting in
        /// logical (Hm) units.
        /// </summary>
        private double _top;
        private double _left;
        private double _width;
        private readonly ViewerParameters _parameters;
        /// <summary>
        /// Filled on first use of Waveforms; GetLabelPositionsAndSizes reads this field directly,
        /// which works because the constructor already goes through Waveforms.
        /// </summary>
        private Dictionary<TrueCPRChannel, GridBase> _waveforms;
        private CompressionRateScale _rateScale;
        /// <summary>
        /// Seconds per horizontal box; zero means not yet known, and the BoxDuration getter then
        /// derives it.
        /// </summary>
        private double _boxDuration;
        private DateTime _beginOfInterval;
        private IDeviceEpisode _deviceEpisode;
        private Font _labelFont;
        private Font _smallLabelFont;
        /// <summary>
        /// -1 marks the top label height as not measured yet; ResetCalibration restores the mark.
        /// </summary>
        private double _topLabelsHeightHm = -1;
        /// <summary>
        /// Zero marks the left label width as not measured yet; ResetCalibration restores it.
        /// </summary>
        private double _leftLabelsWidthHm;
        #endregion

        #region Private properties

        /// <summary>
        /// Maps each channel to its grid. Every scaling, visibility and hit-test lookup goes
        /// through it, so a channel missing here, such as Invalid, throws KeyNotFoundException.
        /// </summary>
        private Dictionary<TrueCPRChannel, GridBase> Waveforms
        {
            get
            {
                return _waveforms ?? (_waveforms = new Dictionary<TrueCPRChannel, GridBase>
                {
                    {TrueCPRChannel.RecoilIndication, _recoilIndicationGrid},
                    {TrueCPRChannel.PauseIndication, _pauseIndicationGrid},
                    {TrueCPRChannel.Depth, _depthGrid},
                    {TrueCPRChannel.Rate, _rateGrid},
                    {TrueCPRChannel.Force, _forceGrid},
                    {TrueCPRChannel.ChestHeight_Hmethod, _chestHeightHMethodGrid},
                    {TrueCPRChannel.ChestHeight_Xdimension, _chestHeightXDimensionGrid},
                    {TrueCPRChannel.ChestHeightPeaks_Hmethod, _chestHeightPeaksHMethodGrid},
                    {TrueCPRChannel.ChestHeightPeaks_Xdimension, _chestHeightPeaksXDimensionGrid},
                    {TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod, _chestHeightRatioHMethodGrid},
                    {TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension, _chestHeightRatioXDimensionGrid}
                });
            }
        }

        /// <summary>
        /// Depth is drawn with an inverted scale, because maxValue becomes the top value. In cm,
        /// min 7 and max 3 over 4 boxes give a top of 3 and a step of (3-7)/4 = -1, so the labels
        /// run 3, 4, 5, 6, 7 going down. In inches the step is (1-3)/4 = -0.5.
        /// </summary>
        private void SetDepthGridScaleOptions()
        {
            var isCm = _parameters.Settings.MeasurementUnits.Depth == DEPTH_UNITS.DEPTH_UNITS_CM;
            if (isCm)
            {
                SetWaveformScaling(TrueCPRChannel.Depth, 4, 7, 3);
            }
            else
            {
                SetWaveformScaling(TrueCPRChannel.Depth, 4, 3, 1);
            }
            // Set custom compression depth range
            var depthFactor = isCm ? DepthFactorCm : DepthFactorIn;
            // The configured target limits are in raw depth units; for example, a minimum of 500
            // becomes 5 cm, or about 1.97 in.
            _depthGrid.TargetMin = _parameters.Settings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthMin * depthFactor;
            _depthGrid.TargetMax = _parameters.Settings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthMax * depthFactor;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Setting the scale also rescales the rate grid over 4 boxes: 0 to 200 gives steps of 50
        /// cpm, and any other value falls back to 50 to 150 with steps of 25 cpm.
        /// </summary>
        internal CompressionRateScale RateScale
        {
            get { return _rateScale; }
            set
            {
                _rateScale = value;
                int minValue, maxValue;
                if (value == CompressionRateScale.RateScale0to200cpm)
                {
                    minValue = 0;
                    maxValue = 200;
                }
                else
                {
                    minValue = 50;
                    maxValue = 150;
                }
                SetWaveformScaling(TrueCPRChannel.Rate, 4, minValue, maxValue);
            }
        }

        /// <summary>
        /// Height of the whole grid stack in logical units, computed by LayoutForPrinting; Draw
        /// uses it as the vertical offset between strips, and the hit tests use it to scale
        /// normalized y.
        /// </summary>
        internal double TotalHeightHm { get; set; }
        internal int WaveformsHeightInDeviceUnits { get; set; }
        internal int TimescaleHeightInDeviceUnits { get; set; }
        public double TimeScaleMarkStep { get; set; }
        public int TimeScaleLabelStep { get; set; }

        /// <summary>
        /// Derived lazily as GridDuration divided by the box count, so 60 s over 12 boxes gives 5
        /// s. Once it is non-zero it is kept until set again, even if GridDuration or the box count
        /// changes.
        /// </summary>
        internal double BoxDuration
        {
            get
            {
                if (_boxDuration == 0 && _parameters.HorizontalBoxCount != 0)
                {
                    _boxDuration = GridDuration/_parameters.HorizontalBoxCount;
                }
                return _boxDuration;
            }
            set { _boxDuration = value; }
        }

        internal double GridDuration { get; set; }

        internal DateTime BeginOfInterval
        {
            get { return _beginOfInterval; }
            set
            { 
                // Outside summary mode, and once a box duration and a power-on time are known, the
                // start is snapped back to the nearest earlier box boundary counted from power-on.
                // For example, power-on at 10:00:00.000, a requested 10:00:07.300 and 2 s boxes
                // give n = 7300 and 7300 % 2000 = 1300, so the interval starts at 10:00:06.000.
                if (_parameters.IsSummary == false && BoxDuration != 0 && _powerOnDateTime > DateTime.MinValue)
                {
                    var n = Math.Floor(value.Subtract(_powerOnDateTime).TotalMilliseconds);
                    _beginOfInterval = value.AddMilliseconds(-(n % (BoxDuration*MillisecondsInSecond)));
                }
                else
                {
                    _beginOfInterval = value;
                }
            }
        }

        internal IDeviceEpisode DeviceEpisode
        {
            get { return _deviceEpisode; }
            // Assigning null keeps the previous power-on time; a non-null episode refreshes it
            // from its report.
            set
            {
                _deviceEpisode = value;
                if (value != null)
                {
                    _powerOnDateTime = value.Report().PowerOnDateTime;
                }
            }
        }

        /// <summary>
        /// Created once through the renderer's GDI factory in World units at the configured label
        /// size; ResetCalibration disposes it so the next access rebuilds it.
        /// </summary>
        private Font LabelFont
        {
            get
            {
                return _labelFont ?? (_labelFont = _gdiObjectsFactory.CreateFontFamilyFStyleGUnit(LabelFontFamily, _parameters.LabelFontSize,
                    (int)LabelFontStyle, ComGraphicsUnit.World));
            }
        }


        internal Font SmallLabelFont
        {
            get
            {
                return _smallLabelFont ?? (_smallLabelFont = _gdiObjectsFactory.CreateFontFamilyFStyleGUnit(LabelFontFamily, _parameters.SmallLabelFontSize, (int)LabelFontStyle,
                    ComGraphicsUnit.World));
            }
        }

        /// <summary>
        /// Measured once as the height of one character plus 100 logical units, and used for the
        /// time scale strip above the grids.
        /// </summary>
        private double TopLabelsHeightHm
        {
            get
            {
                if (_topLabelsHeightHm == -1)
                {
                    SizeF charSize = _parameters.Graphics.MeasureString("O", LabelFont);
                    _topLabelsHeightHm =  charSize.Height + 100f;
                }
                return _topLabelsHeightHm;
            }
        }

        /// <summary>
        /// In summary mode the label column is as wide as the height plus the width of three
        /// measured characters; otherwise it is two box heights.
        /// </summary>
        private double LeftLabelsWidthHm
        {
            get
            {
                if (_leftLabelsWidthHm == 0)
                {
                    if (_parameters.IsSummary)
                    {
                        SizeF charSize = _parameters.Graphics.MeasureString("OOO", LabelFont);
                        _leftLabelsWidthHm = charSize.Height + charSize.Width;
                    }
                    else
                    {
                        _leftLabelsWidthHm = _parameters.BoxHeightCalibratedHm*2;
                    }
                }
                return _leftLabelsWidthHm;
            }
        }

        internal Statistics Statistics { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Every grid and the event drawer get the same parameters object, so later changes to it,
        /// such as HorizontalBoxCount, reach all of them. Only recoil, pause, depth and rate are
        /// explicitly made visible here; the remaining grids keep their own default visibility.
        /// </summary>
        internal Grids(ViewerParameters parameters)
        {
            _parameters = parameters;
            _recoilIndicationGrid.Parameters = _parameters;
            _pauseIndicationGrid.Parameters = _parameters;
            _depthGrid.Parameters = _parameters;
            _chestHeightPeaksHMethodGrid.Parameters = _parameters;
            _chestHeightPeaksXDimensionGrid.Parameters = _parameters;
            _chestHeightRatioHMethodGrid.Parameters = _parameters;
            _chestHeightRatioXDimensionGrid.Parameters = _parameters;

            _rateGrid.Parameters = _parameters;
            _forceGrid.Parameters = _parameters;
            _chestHeightHMethodGrid.Parameters = _parameters;
            _chestHeightXDimensionGrid.Parameters = _parameters;
            _emptyGrid.Parameters = _parameters;
            _events.Parameters = _parameters;

            SetWaveformVisibility(TrueCPRChannel.RecoilIndication, true);
            SetWaveformVisibility(TrueCPRChannel.PauseIndication, true);
            SetWaveformVisibility(TrueCPRChannel.Depth, true);
            SetWaveformVisibility(TrueCPRChannel.Rate, true);
            SetDepthGridScaleOptions();
            // Going through the property setter also configures the rate grid's 50 to 150 cpm
            // scale and its context menu values.
            RateScale = CompressionRateScale.RateScale50to150cpm;
            // Force is inverted as well: a top of 0 and a step of (0-60)/4 = -15, so values grow
            // downward to 60.
            SetWaveformScaling(TrueCPRChannel.Force, 4, 60, 0);
            // Chest height uses 10 to 30 cm (steps of 5) or 4 to 12 in (steps of 2), always with
            // the larger value at the top.
            int min = 10, max = 30;
            if (_parameters.Settings.MeasurementUnits.Depth != DEPTH_UNITS.DEPTH_UNITS_CM)
            {
                min = 4;
                max = 12;
            }
            SetWaveformScaling(TrueCPRChannel.ChestHeight_Hmethod, 4, min, max);
            SetWaveformScaling(TrueCPRChannel.ChestHeight_Xdimension, 4, min, max);
            SetWaveformScaling(TrueCPRChannel.ChestHeightPeaks_Hmethod, 4, min, max);
            SetWaveformScaling(TrueCPRChannel.ChestHeightPeaks_Xdimension, 4, min, max);
            // The amplitude ratio grids run from a top of 10 down to 50 in steps of -10.
            SetWaveformScaling(TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod, 4, 50, 10);
            SetWaveformScaling(TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension, 4, 50, 10);

            var isCm = _parameters.Settings.MeasurementUnits.Depth == DEPTH_UNITS.DEPTH_UNITS_CM;
            _depthFactor = isCm ? DepthFactorCm : DepthFactorIn;

            // Set custom rate range
            _rateGrid.TargetMin = _parameters.Settings.CPRAnalysisSettings.CprConfiguration.CompressionRateMin;
            _rateGrid.TargetMax = _parameters.Settings.CPRAnalysisSettings.CprConfiguration.CompressionRateMax;

            // Label for rate grid is changeable depends on CPR settings
            _rateGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.Rate);            
            // Labels for other grids are static
            _recoilIndicationGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.RecoilIndication);
            _pauseIndicationGrid.GridLabel = Resources.PauseIndicationGridLabel;
            _depthGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.Depth);
            _forceGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.Force);
            _chestHeightHMethodGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.ChestHeight_Hmethod);
            _chestHeightXDimensionGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.ChestHeight_Xdimension);
            _chestHeightPeaksHMethodGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.ChestHeightPeaks_Hmethod);
            _chestHeightPeaksXDimensionGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.ChestHeightPeaks_Xdimension);
            _chestHeightRatioHMethodGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod);
            _chestHeightRatioXDimensionGrid.GridLabel = _parameters.GetWaveformLabel(TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Sets a Grid's top value, box count and step, so that step = (max - min) / boxes. For
        /// example, 0 to 200 over 4 boxes gives 50, and a max below the min gives a negative step
        /// with values increasing downward. Equal limits are rejected because they would give a
        /// zero step. A channel whose grid is not a Grid throws ArgumentOutOfRangeException. The
        /// matching ScaleByCustomParameters menu entry, when present, gets the same numbers so the
        /// menu shows the current scale.
        /// </summary>
        internal void SetWaveformScaling(TrueCPRChannel waveform, int boxCount, int minValue, int maxValue)
        {
            if (minValue == maxValue)
            {
                throw new ArgumentException();
            }
            var grid = Waveforms[waveform] as Grid;
            if (grid == null)
            {
                throw new ArgumentOutOfRangeException("waveform");
            }

            grid.TopScaleValue = maxValue;
            grid.VerticalBoxCount = boxCount;
            grid.VerticalScaleStep = (double)(maxValue - minValue)/boxCount;

            var menuItem = ContextMenuProvider.MenuItems[waveform].FirstOrDefault(item => item.Value.Command == WaveformCommand.ScaleByCustomParameters);
            if (menuItem != null)
            {
                menuItem.Value.ScalingBoxCount = boxCount;
                menuItem.Value.ScalingMinValue = minValue;
                menuItem.Value.ScalingMaxValue = maxValue;
            }
        }

        /// <summary>
        /// Copies only the force and chest-height scales from another instance. Depth and rate come
        /// from settings in each constructor, and the menu entries are left as they are. Each cast
        /// throws if either side's grid is not a Grid.
        /// </summary>
        internal void CopyAdditionalWaveformScalings(Grids gridsSource)
        {
            var waveforms = new[]
            {
                            TrueCPRChannel.Force,
                            TrueCPRChannel.ChestHeight_Xdimension, TrueCPRChannel.ChestHeight_Hmethod, TrueCPRChannel.ChestHeightPeaks_Xdimension,
                            TrueCPRChannel.ChestHeightPeaks_Hmethod, TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod, TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension
                        };
            foreach (var waveform in waveforms)
            {
                var grid = (Grid)Waveforms[waveform];
                var gridSource = (Grid)gridsSource.Waveforms[waveform];
                grid.TopScaleValue = gridSource.TopScaleValue;
                grid.VerticalBoxCount = gridSource.VerticalBoxCount;
                grid.VerticalScaleStep = gridSource.VerticalScaleStep;
            }
        }

        /// <summary>
        /// The y axis grows downward as negative values: currentTop starts at the rectangle top and
        /// is reduced by each visible grid plus one gap. Every grid gets a Top even when hidden, so
        /// a hidden grid takes the position of the next one without using space. The box count is
        /// how many whole boxes fit beside the label column; for example, a width of 20000, labels
        /// of 1000 and boxes of 500 give floor(19000/500) = 38.
        /// </summary>
        internal void LayoutForPrinting(Rect printingRectangleHm)
        {
            _top = printingRectangleHm.Top;
            _left = printingRectangleHm.Left;
            _width = printingRectangleHm.GetWidth();
            _parameters.HorizontalBoxCount = (int)Math.Floor((_width - LeftLabelsWidthHm) / _parameters.BoxWidthCalibratedHm);

            _recoilIndicationGrid.Left = _left + LeftLabelsWidthHm;
            _pauseIndicationGrid.Left = _recoilIndicationGrid.Left;
            _depthGrid.Left = _recoilIndicationGrid.Left;
            _rateGrid.Left = _recoilIndicationGrid.Left;
            _forceGrid.Left = _recoilIndicationGrid.Left;
            _chestHeightHMethodGrid.Left = _recoilIndicationGrid.Left;
            _chestHeightXDimensionGrid.Left = _recoilIndicationGrid.Left;
            _chestHeightPeaksHMethodGrid.Left = _recoilIndicationGrid.Left;
            _chestHeightPeaksXDimensionGrid.Left = _recoilIndicationGrid.Left;
            _chestHeightRatioHMethodGrid.Left = _recoilIndicationGrid.Left;
            _chestHeightRatioXDimensionGrid.Left = _recoilIndicationGrid.Left;
            
            _emptyGrid.Left = _recoilIndicationGrid.Left;
            _emptyGrid.VerticalBoxCount = 0;

            var currentTop = _top;
            // Summary mode uses its own gap, and other modes leave two box heights between grids.
            var gapHm = _parameters.IsSummary ? _parameters.GapBetweenGridsHm : _parameters.BoxHeightCalibratedHm * 2;
            // The time scale strip is reserved only when printing or in summary mode; outside
            // summary mode one extra gap is also reserved above the first grid.
            TotalHeightHm = (_parameters.IsPrinting || _parameters.IsSummary) ? TopLabelsHeightHm : 0;
            if (_parameters.IsSummary == false)
            {
                TotalHeightHm += gapHm;
            }

            currentTop -= TotalHeightHm;
            _recoilIndicationGrid.Top = currentTop;
            if (_recoilIndicationGrid.Visible)
            {
                TotalHeightHm += _recoilIndicationGrid.Height + gapHm;
                currentTop -= _recoilIndicationGrid.Height + gapHm;
            }

            _pauseIndicationGrid.Top = currentTop;
            if (_pauseIndicationGrid.Visible)
            {
                TotalHeightHm += _pauseIndicationGrid.Height + gapHm;
                currentTop -= _pauseIndicationGrid.Height + gapHm;
            }

            _depthGrid.Top = currentTop;
            if (_depthGrid.Visible)
            {
                TotalHeightHm += _depthGrid.Height + gapHm;
                currentTop -= _depthGrid.Height + gapHm;
            }

            _rateGrid.Top = currentTop;
            if (_rateGrid.Visible)
            {
                TotalHeightHm += _rateGrid.Height + gapHm;
                currentTop -= _rateGrid.Height + gapHm;
            }

            _forceGrid.Top = currentTop;
            if (_forceGrid.Visible)
            {
                TotalHeightHm += _forceGrid.Height + gapHm;
                currentTop -= _forceGrid.Height + gapHm;
            }

            _chestHeightHMethodGrid.Top = currentTop;
            if (_chestHeightHMethodGrid.Visible)
            {
                TotalHeightHm += _chestHeightHMethodGrid.Height + gapHm;
                currentTop -= _chestHeightHMethodGrid.Height + gapHm;
            }

            _chestHeightXDimensionGrid.Top = currentTop;
            if (_chestHeightXDimensionGrid.Visible)
            {
                TotalHeightHm += _chestHeightXDimensionGrid.Height + gapHm;
                currentTop -= _chestHeightXDimensionGrid.Height + gapHm;
            }

            _chestHeightPeaksHMethodGrid.Top = currentTop;
            if (_chestHeightPeaksHMethodGrid.Visible)
            {
                TotalHeightHm += _chestHeightPeaksHMethodGrid.Height + gapHm;
                currentTop -= _chestHeightPeaksHMethodGrid.Height + gapHm;
            }

            _chestHeightPeaksXDimensionGrid.Top = currentTop;
            if (_chestHeightPeaksXDimensionGrid.Visible)
            {
                TotalHeightHm += _chestHeightPeaksXDimensionGrid.Height + gapHm;
                currentTop -= _chestHeightPeaksXDimensionGrid.Height + gapHm;
            }

            _chestHeightRatioHMethodGrid.Top = currentTop;
            if (_chestHeightRatioHMethodGrid.Visible)
            {
                TotalHeightHm += _chestHeightRatioHMethodGrid.Height + gapHm;
                currentTop -= _chestHeightRatioHMethodGrid.Height + gapHm;
            }

            _chestHeightRatioXDimensionGrid.Top = currentTop;
            if (_chestHeightRatioXDimensionGrid.Visible)
            {
                TotalHeightHm += _chestHeightRatioXDimensionGrid.Height + gapHm;
                currentTop -= _chestHeightRatioXDimensionGrid.Height + gapHm;
            }
        
            // The empty grid adds to the height but not to currentTop, since nothing is placed
            // below it.
            _emptyGrid.Top = currentTop;
            if (_emptyGrid.Visible)
            {
                TotalHeightHm += _emptyGrid.Height + gapHm;
            }

            // The last grid's trailing gap is removed. For example, with boxes 100 high (gap 200),
            // no time strip and two visible grids 400 high, the total is 200 + 600 + 600 - 200 =
            // 1200.
            if (_parameters.IsSummary == false)
            {
                TotalHeightHm -= gapHm;
                if(_parameters.IsPrinting)
                {
                    TotalHeightHm += _parameters.BoxHeightCalibratedHm/2; // Additional half-box height is needed to print last line on a page.
                }
                // Waveform height in device units
                var p = new PointF(0, (float) (TotalHeightHm));
                _parameters.Graphics.LogicPtsToDevicePtsPtf(ref p);
                WaveformsHeightInDeviceUnits = (int) Math.Ceiling(Math.Abs(p.Y) + 1);

                p = new PointF(0, (float)(TopLabelsHeightHm));
                _parameters.Graphics.LogicPtsToDevicePtsPtf(ref p);
                TimescaleHeightInDeviceUnits = (int)Math.Ceiling(Math.Abs(p.Y) + 1);
            }
        }

        /// <summary>
        /// Hides the optional channels from the bottom of the stack upward, with Force last, until
        /// the estimated height drops below maxHeight. Each visible grid is hidden before the
        /// comparison, so every call hides at least one visible channel from the list if any is
        /// visible. TotalHeightHm is not recomputed here, so layout must be run again afterwards.
        /// The estimate always uses the two-box gap.
        /// </summary>
        internal void HideChannelsToFitIntoPrintingArea(double maxHeight)
        {
            var chChannels = new []
                                {
                                    TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension, TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod, TrueCPRChannel.ChestHeightPeaks_Xdimension, 
                                    TrueCPRChannel.ChestHeightPeaks_Hmethod, TrueCPRChannel.ChestHeight_Xdimension, TrueCPRChannel.ChestHeight_Hmethod, TrueCPRChannel.Force
                                };

            var gapHm = _parameters.BoxHeightCalibratedHm * 2;
            var resultingHeight = TotalHeightHm;
            foreach (var grid in from channel in chChannels select Waveforms[channel] into grid where grid.Visible select grid)
            {
                resultingHeight -= grid.Height + gapHm;
                grid.Visible = false;
                if (resultingHeight < maxHeight)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// indexOnPage stacks successive strips on one page by shifting each down by the full stack
        /// height. All backgrounds are painted before any foreground, so no later grid's lines
        /// cover an earlier waveform. After drawing in summary or printing mode, BeginOfInterval
        /// moves forward by one strip's duration, HorizontalBoxCount times BoxDuration, through its
        /// aligning setter, ready for the next call.
        /// </summary>
        internal void Draw(int indexOnPage)
        {
            _parameters.DrawDots = BoxDuration <= DrawDotsScalingThreshold;
            double pageVerticalOffset = indexOnPage * TotalHeightHm;


            double left;
            int firstSampleNumber;
            int lastSampleNumber;
            IList<Compression> compressions = GetCompressionArray(out left, out firstSampleNumber, out lastSampleNumber);

            _recoilIndicationGrid.FirstSampleNumber = firstSampleNumber;
            _recoilIndicationGrid.LastSampleNumber = lastSampleNumber;

            _pauseIndicationGrid.FirstSampleNumber = firstSampleNumber;
            _pauseIndicationGrid.LastSampleNumber = lastSampleNumber;

            // The depth grid and the two chest-height peak grids get the unit factor; the ratio
            // grids do not, as their values are not scaled by it.
            _depthGrid.FirstSampleNumber = firstSampleNumber;
            _depthGrid.LastSampleNumber = lastSampleNumber;
            _depthGrid.DepthFactor = _depthFactor;

            _rateGrid.FirstSampleNumber = firstSampleNumber;
            _rateGrid.LastSampleNumber = lastSampleNumber;

            _chestHeightPeaksHMethodGrid.FirstSampleNumber = firstSampleNumber;
            _chestHeightPeaksHMethodGrid.LastSampleNumber = lastSampleNumber;
            _chestHeightPeaksHMethodGrid.DepthFactor = _depthFactor;

            _chestHeightPeaksXDimensionGrid.FirstSampleNumber = firstSampleNumber;
            _chestHeightPeaksXDimensionGrid.LastSampleNumber = lastSampleNumber;
            _chestHeightPeaksXDimensionGrid.DepthFactor = _depthFactor;

            _chestHeightRatioHMethodGrid.FirstSampleNumber = firstSampleNumber;
            _chestHeightRatioHMethodGrid.LastSampleNumber = lastSampleNumber;

            _chestHeightRatioXDimensionGrid.FirstSampleNumber = firstSampleNumber;
            _chestHeightRatioXDimensionGrid.LastSampleNumber = lastSampleNumber;

            using (var gridPen = new Pen(_parameters.GridColor))
            using (var borderPen = new Pen(_parameters.FrameColor))
            {
                Font labelFont = LabelFont;
                _recoilIndicationGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);
                // When the recoil grid is visible, the pause grid reuses its label width and is
                // given the small font, so the two labels line up.
                double labelWidth = _recoilIndicationGrid.Visible ? _recoilIndicationGrid.LabelWidth : LeftLabelsWidthHm;
                _pauseIndicationGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);
                _depthGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);
                _rateGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);

                // These grids draw their backgrounds without compression data; their waveforms
                // come from lead samples further down.
                _forceGrid.DrawBackgroundData<int>(0, left, pageVerticalOffset, borderPen, gridPen);
                _chestHeightHMethodGrid.DrawBackgroundData(0, left, pageVerticalOffset, borderPen, gridPen);
                _chestHeightXDimensionGrid.DrawBackgroundData(0, left, pageVerticalOffset, borderPen, gridPen);

                _chestHeightPeaksHMethodGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);
                _chestHeightPeaksXDimensionGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);
                _chestHeightRatioHMethodGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);
                _chestHeightRatioXDimensionGrid.DrawBackgroundData(compressions, left, pageVerticalOffset, borderPen, gridPen);
                
                _emptyGrid.DrawBackgroundData<int>(0, left, pageVerticalOffset, borderPen, gridPen);

                _recoilIndicationGrid.DrawForegroundData(compressions, left, pageVerticalOffset, _parameters.RecoilIndicationColor,
                    1f, borderPen, _parameters.IsSummary ? SmallLabelFont : labelFont, LeftLabelsWidthHm);

                _pauseIndicationGrid.DrawForegroundData(compressions, left, pageVerticalOffset, Color.Empty,
                    1f, borderPen, _recoilIndicationGrid.Visible ? SmallLabelFont : labelFont, labelWidth);

                _depthGrid.DrawForegroundData(compressions, left, pageVerticalOffset, _parameters.DepthWaveformColor,
                    _parameters.DepthWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);

                _rateGrid.DrawForegroundData(compressions, left, pageVerticalOffset, _parameters.RateWaveformColor,
                    _parameters.RateWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);

                // Lead streams are read from the episode only for visible continuous grids, and
                // each read brings its own horizontal factor from that lead's sample rate.
                if (_forceGrid.Visible)
                {
                    var forceArray = GetLeadData(TrueCPRLeadId.TrueCPR_FORCE, ForceFactorLb, out double leadLeft);
                    _forceGrid.DrawForegroundData(forceArray, leadLeft, pageVerticalOffset, _parameters.ForceWaveformColor,
                    _parameters.ForceWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);
                }

                if (_chestHeightHMethodGrid.Visible)
                {
                    var leadData = GetLeadData(TrueCPRLeadId.TrueCPR_CHEST_HEIGHT_H_METHOD, _depthFactor, out double leadLeft);
                    _chestHeightHMethodGrid.DrawForegroundData(leadData, leadLeft, pageVerticalOffset, _parameters.ChestHeightHMethodWaveformColor,
                    _parameters.ChestHeightHMethodWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);
                }

                if (_chestHeightXDimensionGrid.Visible)
                {
                    var leadData = GetLeadData(TrueCPRLeadId.TrueCPR_CHEST_HEIGHT_X_DIMENSION, _depthFactor, out double leadLeft);
                    _chestHeightXDimensionGrid.DrawForegroundData(leadData, leadLeft, pageVerticalOffset, _parameters.ChestHeightXDimensionWaveformColor,
                    _parameters.ChestHeightXDimensionWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);
                }

                _chestHeightPeaksHMethodGrid.DrawForegroundData(compressions, left, pageVerticalOffset, _parameters.ChestHeightHMethodWaveformColor,
                    _parameters.ChestHeightHMethodWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);

                _chestHeightPeaksXDimensionGrid.DrawForegroundData(compressions, left, pageVerticalOffset, _parameters.ChestHeightXDimensionWaveformColor,
                    _parameters.ChestHeightXDimensionWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);

                _chestHeightRatioHMethodGrid.DrawForegroundData(compressions, left, pageVerticalOffset, _parameters.ChestHeightHMethodWaveformColor,
                    _parameters.ChestHeightHMethodWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);

                _chestHeightRatioXDimensionGrid.DrawForegroundData(compressions, left, pageVerticalOffset, _parameters.ChestHeightXDimensionWaveformColor,
                    _parameters.ChestHeightXDimensionWaveformWidth, borderPen, labelFont, LeftLabelsWidthHm);

                if (_parameters.IsSummary || _parameters.IsPrinting)
                {
                    DrawTopLabels(_top - pageVerticalOffset);
                }

                if (_parameters.IsSummary == false)
                {
                    // Draw events - we need positions of grablabels in order to cling events labels to them
                    List<Point> positions;
                    List<SizeF> sizes;
                    GetLabelPositionsAndSizes(out positions, out sizes);
                    _events.Draw(DeviceEpisode, _left + LeftLabelsWidthHm,
                            _top - pageVerticalOffset - (_parameters.IsPrinting ? TopLabelsHeightHm : 0),
                            BeginOfInterval, BeginOfInterval.AddSeconds(BoxDuration * _parameters.HorizontalBoxCount),
                            _parameters.BoxWidthCalibratedHm / BoxDuration, labelFont, positions, sizes);
                }
            }

            // Adjust x interval for summary time-scale
            if (_parameters.IsSummary || _parameters.IsPrinting)
            {
                BeginOfInterval = BeginOfInterval.AddSeconds(BoxDuration * _parameters.HorizontalBoxCount);
            }
            
        }

        /// <summary>
        /// Collects the label position and size of each visible grid in the order the channel enum
        /// declares them, skipping Invalid; the empty grid is not included.
        /// </summary>
        private void GetLabelPositionsAndSizes(out List<Point> positions, out List<SizeF> sizes)
        {
            positions = new List<Point>();
            sizes = new List<SizeF>();
            var channels = Enum.GetValues(typeof (TrueCPRChannel)).Cast<TrueCPRChannel>().Where(ch => ch != TrueCPRChannel.Invalid);
            foreach (var grid in channels.Select(channel => _waveforms[channel]).Where(grid => grid.Visible))
            {
                positions.Add(grid.GridLabelPosition);
                sizes.Add(grid.GridLabelSize);
            }
        }

        /// <summary>
        /// Reads one 16-bit lead over the current interval and scales each sample by factor. After
        /// division by 1000 the sample rate is used as samples per second, and the horizontal
        /// factor is returned through xFactor. Gaps in the interval are filled with NoDataShort
        /// written in little-endian byte order, and those samples later become NoDataDouble. An
        /// empty or null read gives an empty array, and a sample size other than 2 bytes throws.
        /// </summary>
        private double[] GetLeadData(TrueCPRLeadId leadId, double factor, out double xFactor)
        {
            IWaveform iWaveform;
                DeviceEpisode.Report().Waveforms().FindLead((short)leadId, out iWaveform);
                double sampleRate = iWaveform.SampleRate / 1000.0;

                    xFactor = CalculateXFactor(sampleRate);
                    
                    byte[] fillWithArray = new byte[2];
                    fillWithArray[0] = (byte)(DiscoveryLog.NoDataShort & 0xFF);
                    fillWithArray[1] = (byte)((DiscoveryLog.NoDataShort >> 8) & 0xFF);
                    byte[] b = DeviceEpisodeUtilities.ReadLeadStreamData(DeviceEpisode.Report(), leadId,
                        BeginOfInterval, BeginOfInterval.AddSeconds(_parameters.HorizontalBoxCount * BoxDuration), fillWithArray);
                    if (b == null || b.Length == 0)
                    {
                        return new double[0];
                    }

                    if (iWaveform.SampleSize != 2)
                    {
                        throw new ArgumentException();
                    }

                    double[] val = BinaryDataConverter.UnpackInt16LittleEndianFromBinary(b, 
                        v => ConvertByteArrayToDouble(v, factor));
                    return val;
        }

        /// <summary>
        /// Despite its name, this takes one decoded sample. For example, 1234 with factor 0.01
        /// gives 12.34, while NoDataShort gives NoDataDouble.
        /// </summary>
        private static double ConvertByteArrayToDouble(short value, double factor)
        {
            return (value == DiscoveryLog.NoDataShort) ? NoDataDouble : value*factor;
        }

        /// <summary>
        /// Returns the whole compression list from Statistics and describes the visible window as
        /// sample numbers counted from power-on, rounding the start up and the end down. For
        /// example, 10 s after power-on at 250 samples/s gives a start of 2500; ten boxes of 0.2 s
        /// add 500 samples, so the end is 3000.
        /// </summary>
        private IList<Compression> GetCompressionArray(out double xFactor, out int startSampleNumber, out int endSampleNumber)
        {
            var trueCPRData = DeviceEpisode.Report().AdditionalData().TrueCPRData();
            double sampleRate = trueCPRData.StatusFlagsSampleRate / 1000.0;
            xFactor = CalculateXFactor(sampleRate);

            startSampleNumber = (int)Math.Ceiling((BeginOfInterval - _powerOnDateTime).TotalSeconds * sampleRate);
            endSampleNumber = (int) Math.Floor(startSampleNumber + _parameters.HorizontalBoxCount*BoxDuration*sampleRate);

            return Statistics.Compressions;
        }

        /// <summary>
        /// Logical units per sample: box width divided by seconds per box and samples per second.
        /// For example, 500 / 0.2 / 250 = 10.
        /// </summary>
        private double CalculateXFactor(double sampleRate)
        {
            return _parameters.BoxWidthCalibratedHm / BoxDuration / sampleRate;
        }

        internal void DrawTimeScale()
        {
            DrawTopLabels(0);
        }

        /// <summary>
        /// When the interval does not start on a whole second, the first mark is shifted to the
        /// next whole second, measured in boxes. For example, 400 ms past the second with 0.2 s
        /// boxes gives (1000-400)/0.2/1000 = 3 boxes, and the labelled times then fall on whole
        /// seconds. Marks are placed every TimeScaleMarkStep boxes (1 when unset). Each label
        /// step's mark gets a time label and a long lug; the other marks get short lugs in summary
        /// mode and long ones otherwise.
        /// </summary>
        private void DrawTopLabels(double top)
        {
            using (var borderPen = new Pen(_parameters.FrameColor))
            using (var fontBrush = new SolidBrush(_parameters.TimemarksFontColor))
            {
                double boxFraction;
                if (BeginOfInterval.Millisecond != 0)
                {
                    boxFraction = (MillisecondsInSecond - BeginOfInterval.Millisecond)/BoxDuration/MillisecondsInSecond;
                }
                else
                {
                    boxFraction = 0;
                }

                var xOffset = _left + LeftLabelsWidthHm + boxFraction*_parameters.BoxWidthCalibratedHm;
                var y = top - TopLabelsHeightHm;

                double increment = TimeScaleMarkStep == 0 ? 1 : TimeScaleMarkStep;
                int greenhornsStep = (TimeScaleMarkStep == 0) ? GetTimeScaleStep() : TimeScaleLabelStep;
            
                int greenhornsCounter = 0;
                for (double position = 0; position <= _parameters.HorizontalBoxCount - boxFraction; position += increment)
                {
                    var x = xOffset + position*_parameters.BoxWidthCalibratedHm;
                    double lugLength = _parameters.LongLugLengthHm;
                    if (greenhornsCounter == 0)
                    {
                        greenhornsCounter = greenhornsStep;

                        var xPoint = BeginOfInterval.AddSeconds(BoxDuration*position);
                        if (boxFraction != 0)
                        {
                            xPoint = xPoint.AddSeconds(BoxDuration*boxFraction);
                        }
                        var label = GetAdjustedTime(xPoint).ToString("T");
                        SizeF size = _parameters.Graphics.GetTextExtent(label, LabelFont);

                        // Labels are centred on their mark but never start left of the layout
                        // edge.
                        _parameters.Graphics.DrawString2F(label, LabelFont, fontBrush, Math.Max((float)x - size.Width / 2, (float)_left), (float)top);
                    }                 
                    else if (_parameters.IsSummary)
                    {
                        lugLength = _parameters.ShortLugLengthHm;
                    }
                    _parameters.Graphics.DrawLine4F(borderPen, (float)x, (float)(y + lugLength), (float)x, (float)y);             
                    greenhornsCounter--;
                }

                // Draw bottom line only for greenhorns scale
                if (_parameters.IsSummary == false)
                {
                    _parameters.Graphics.DrawLine4F(borderPen, (float)_left, (float)y, (float)(xOffset + _parameters.HorizontalBoxCount * _parameters.BoxWidthCalibratedHm), (float)y);
                }
            }
        }

        private DateTime GetAdjustedTime(DateTime dateTime)
        {
            return dateTime.AddDays(_parameters.DateTimeAdjustmentDays);
        }

        /// <summary>
        /// Picks the number of marks between labels: the first of 4 or 5 for which that many boxes
        /// span within 0.2 s of a whole second, otherwise 6. For example, 0.25 s boxes give 4 (1.0
        /// s), 0.4 s boxes give 5 (2.0 s), and 0.35 s boxes give 6.
        /// </summary>
        private int GetTimeScaleStep()
        {
            var greenhornsStep = 4;

            // Collapse gr. secs. to intergal values to answer 'does greenhorns fit horizontal boxes?'
            for (; greenhornsStep < 6; greenhornsStep++)
            {
                var secDuration = BoxDuration*greenhornsStep;
                if (Math.Abs(secDuration - Math.Round(secDuration)) < 0.2) 
                {
                    break;
                }                
            }
            return greenhornsStep;
        }

        /// <summary>
        /// Unless TrueCPRPhysioOnlyViewEnabled is set, requests to show the force and chest-height
        /// channels are turned into hide; hiding is always honoured, and the core four channels are
        /// never blocked. Layout must be run again for the change to affect positions.
        /// </summary>
        internal void SetWaveformVisibility(TrueCPRChannel waveform, bool visible)
        {
            if (visible && !_parameters.Settings.FeatureInfo.TrueCPRPhysioOnlyViewEnabled)
            {
                switch (waveform)
                {
                    case TrueCPRChannel.Force:
                    case TrueCPRChannel.ChestHeight_Hmethod:
                    case TrueCPRChannel.ChestHeight_Xdimension:
                    case TrueCPRChannel.ChestHeightPeaks_Hmethod:
                    case TrueCPRChannel.ChestHeightPeaks_Xdimension:
                    case TrueCPRChannel.ChestHeightPeaksAmpRatio_Hmethod:
                    case TrueCPRChannel.ChestHeightPeaksAmpRatio_Xdimension:
                        visible = false;
                        break;
                }
            }
            Waveforms[waveform].Visible = visible;
        }

        internal bool GetWaveformVisibility(TrueCPRChannel waveform)
        {
            return Waveforms[waveform].Visible;
        }

        /// <summary>
        /// Returns null when the point is not over a visible grid's label area.
        /// </summary>
        internal ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> GetMenuItems(double x, double y)
        {
            var waveform = FindWaveformByCoordinates(x, y);
            return waveform.Value == null
                ? null
                : ContextMenuProvider.MenuItems[waveform.Key];
        }

        /// <summary>
        /// x and y are fractions of the drawing area. Only x inside the left label column counts,
        /// and y is scaled by the stack height into the negative downward layout coordinates; for
        /// example, 0.25 of a 1200-unit stack becomes -300. A grid matches from one box height
        /// above its top down to its bottom edge. No match gives a default pair whose Value is
        /// null.
        /// </summary>
        private KeyValuePair<TrueCPRChannel, GridBase> FindWaveformByCoordinates(double x, double y)
        {
            if (x * _width > LeftLabelsWidthHm) // Hm
            {
                return new KeyValuePair<TrueCPRChannel, GridBase>();
            }
            y = y * -TotalHeightHm;
            return Waveforms.FirstOrDefault(p => p.Value.Visible && p.Value.Top + _parameters.BoxHeightCalibratedHm > y && p.Value.Top - p.Value.Height < y);
        }

        /// <summary>
        /// Returns the matched grid's label column as fractions of the drawing area, the inverse of
        /// the scaling in FindWaveformByCoordinates; an all-zero rectangle means no grid was hit.
        /// </summary>
        internal RectangleF GetCurrentMenuArea(double x, double y)
        {
            var fittedRectangle = new RectangleF(0, 0, 0, 0);
            var grid = FindWaveformByCoordinates(x, y).Value;
            if (grid == null)
            {
                return fittedRectangle;
            }

            // Hm
            fittedRectangle.Width = (float)(LeftLabelsWidthHm / _width);
                // One of two boxes of margine must be added to tops to transpose grid label to the middle of larger area
            fittedRectangle.Y = (float)((grid.Top + _parameters.BoxHeightCalibratedHm) / -TotalHeightHm);
            fittedRectangle.Height = (float)((grid.Height + _parameters.BoxHeightCalibratedHm) / TotalHeightHm);

            return fittedRectangle;
        }

        /// <summary>
        /// Draws depth compressions into a given spot, separate from the stacked layout. The
        /// waveform argument must map to a CompressionGrid. BoxSize is taken in hundredths of a
        /// millimetre: 500 gives 5 mm boxes, so at 25 mm/s BoxDuration is 0.2 s and a 10 s span
        /// holds floor(25*10/5) = 50 boxes. The start is written to the field directly, skipping
        /// box alignment. BoxDuration, GridDuration and the shared HorizontalBoxCount are changed
        /// as a side effect.
        /// </summary>
        internal void DrawWaveform(TrueCPRChannel waveform, double left, double top,
                                   double sweepSpeedMmPerSecond, double startShiftInSeconds, double durationInSeconds)
        {
            var grid = Waveforms[waveform] as CompressionGrid;
            if (grid == null)
            {
                throw new ArgumentOutOfRangeException("waveform");
            }
            double boxWidthMm = _parameters.BoxSize/100.0;
            BoxDuration = boxWidthMm/sweepSpeedMmPerSecond;
            _beginOfInterval = DeviceEpisode.Report().PowerOnDateTime.AddSeconds(startShiftInSeconds);
            GridDuration = durationInSeconds;
            _parameters.HorizontalBoxCount = (int) Math.Floor(sweepSpeedMmPerSecond*durationInSeconds/boxWidthMm);

            double left0;
            int firstSampleNumber0;
            int lastSampleNumber0;
            IList<Compression> compressions = GetCompressionArray(out left0, out firstSampleNumber0, out lastSampleNumber0);
            _depthGrid.Left = left;
            _depthGrid.Top = top;
            _depthGrid.FirstSampleNumber = firstSampleNumber0;
            _depthGrid.LastSampleNumber = lastSampleNumber0;
            _depthGrid.DepthFactor = _depthFactor;

            _parameters.DrawDots = BoxDuration <= DrawDotsScalingThreshold;
            using (var depthPen = new Pen(_parameters.DepthWaveformColor, _parameters.DepthWaveformWidth))
            {
                _depthGrid.DrawData(compressions, left0, top, depthPen);
            }
        }

        /// <summary>
        /// Disposes the cached fonts and restores the not-measured markers, so the next access
        /// rebuilds the fonts and measures the labels again with the current Graphics and font
        /// sizes.
        /// </summary>
        internal void ResetCalibration()
        {
            if (_smallLabelFont != null)
            {
                _smallLabelFont.Dispose();
                _smallLabelFont = null;
            }
            if (_labelFont != null)
            {
                _labelFont.Dispose();
                _labelFont = null;
            }
            _topLabelsHeightHm = -1;
            _leftLabelsWidthHm = 0;
        }

        #endregion
    }
}
