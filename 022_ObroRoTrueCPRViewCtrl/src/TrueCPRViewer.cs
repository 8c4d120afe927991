using System;
using System.Collections.ObjectModel;
using System.Linq;
using ObroRo.Common.Presentation.Core;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRStatistics;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// Draws the TrueCPR channels of a device episode: on screen (LayoutForDrawing, then Draw and
    /// DrawTimeScale) and as the condensed summary of a printed report (BeginPrintingSummary, then
    /// PrintPage). Coordinates passed in are device units; drawing is done in MM_HIMETRIC.
    /// </summary>
    public class TrueCPRViewer
    {
        #region Fields

        /// <summary>
        /// Sweep speeds count millimetres per hour.
        /// </summary>
        private const double SecondsInHour = 3600;

        private readonly ViewerParameters _parameters = new ViewerParameters();
        private readonly Grids _grids;
        private ViewerParameters _summaryParameters;
        private Grids _summaryGrids;
        private IGraphics _summaryGraphics;
        private Rect _summaryRectangleHm;
        private SweepSpeed _sweepSpeed;
        private float _labelFontSize;
        private float _smallLabelFontSize;
        private Statistics _statistics;

        #endregion

        #region Constructor

        public TrueCPRViewer()
        {
            _grids = new Grids(_parameters);
        }

        #endregion

        #region Public properties

        public float LabelFontSize
        {
            get { return _labelFontSize; }
            set
            {
                _labelFontSize = value;
                _parameters.LabelFontSize = value;
            }
        }

        public float SmallLabelFontSize
        {
            get { return _smallLabelFontSize; }
            set
            {
                _smallLabelFontSize = value;
                _parameters.SmallLabelFontSize = value;
            }
        }

        public double DateTimeAdjustmentDays
        {
            get { return _parameters.DateTimeAdjustmentDays; }
            set { _parameters.DateTimeAdjustmentDays = value; }
        }

        /// <summary>
        /// Seconds shown by one grid of the printed summary.
        /// </summary>
        public double GridDuration { get; set; }

        /// <summary>
        /// The compressions drawn. Set it before AttachPDO to share statistics already calculated;
        /// otherwise AttachPDO calculates its own.
        /// </summary>
        public Statistics Statistics
        {
            get { return _statistics; }
            set
            {
                _statistics = value;
                _grids.Statistics = value;
            }
        }

        /// <summary>
        /// Sets the on-screen box duration: a 5 mm box at 25 mm/s lasts 0.2 s.
        /// </summary>
        public SweepSpeed SweepSpeed
        {
            get { return _sweepSpeed; }
            set
            {
                _sweepSpeed = value;
                _grids.BoxDuration = _parameters.BoxSize/100.0/((int) value/SecondsInHour);
            }
        }

        public double BoxDuration
        {
            get { return _grids.BoxDuration; }
        }

        public CompressionRateScale CompressionRateScale
        {
            get { return _grids.RateScale; }
            set { _grids.RateScale = value; }
        }

        /// <summary>
        /// Start of the on-screen interval; it is snapped back to a box boundary counted from
        /// power-on.
        /// </summary>
        public DateTime BeginOfInterval
        {
            get { return _grids.BeginOfInterval; }
            set { _grids.BeginOfInterval = value; }
        }

        #endregion

        #region Public methods

        public void AttachPDO(IDeviceEpisode episode)
        {
            _grids.DeviceEpisode = episode;
            if (Statistics == null)
            {
                Statistics = new Statistics();
                Statistics.AttachPDO(episode);
                Statistics.DepthMeasureUnits = _parameters.Settings.MeasurementUnits.Depth;
            }
            Statistics.Calculate();
        }

        public void SetChannelVisibility(TrueCPRChannel channel, bool visible)
        {
            _grids.SetWaveformVisibility(channel, visible);
        }

        public bool GetChannelVisibility(TrueCPRChannel channel)
        {
            return _grids.GetWaveformVisibility(channel);
        }

        /// <summary>
        /// Lays the visible channels out over width device units and gives the heights, in device
        /// units, of the bitmaps Draw and DrawTimeScale need.
        /// </summary>
        public void LayoutForDrawing(IGraphics graphics, int top, int left, int width, out int waveformsHeight, out int timeScaleHeight)
        {
            _parameters.Graphics = graphics;
            _parameters.IsPrinting = false;
            var state = graphics.Save();
            try
            {
                graphics.SetMapMode(MappingModes.Himetric);
                var rectangle = new Rect(left, top, left + width, top);
                graphics.DevicePtsToLogicPtsRect(ref rectangle);
                _grids.LayoutForPrinting(rectangle);
                waveformsHeight = _grids.WaveformsHeightInDeviceUnits;
                timeScaleHeight = _grids.TimescaleHeightInDeviceUnits;
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// The time the laid-out boxes span at the current sweep speed.
        /// </summary>
        public TimeSpan GetvisibleWaveformDuration()
        {
            return TimeSpan.FromSeconds(_grids.BoxDuration*_parameters.HorizontalBoxCount);
        }

        public void Draw(IGraphics graphics)
        {
            _parameters.Graphics = graphics;
            var state = graphics.Save();
            try
            {
                graphics.SetMapMode(MappingModes.Himetric);
                _grids.Draw(0);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        public void DrawTimeScale(IGraphics graphics)
        {
            _parameters.Graphics = graphics;
            var state = graphics.Save();
            try
            {
                graphics.SetMapMode(MappingModes.Himetric);
                _grids.DrawTimeScale();
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// x and y are fractions of the drawing's width and height.
        /// </summary>
        public ReadOnlyCollection<SelectableEnumLocalizer<WaveformMenuItem>> GetMenuItems(double x, double y)
        {
            return _grids.GetMenuItems(x, y);
        }

        public RectangleF GetCurrentMenuArea(double x, double y)
        {
            return _grids.GetCurrentMenuArea(x, y);
        }

        public void ProcessMenuCommand(WaveformMenuItem menuItem)
        {
            switch (menuItem.Command)
            {
                case WaveformCommand.Hide:
                    _grids.SetWaveformVisibility(menuItem.Waveform, false);
                    break;
                case WaveformCommand.ScaleByEnum:
                    // Only the rate channel offers scales by enum.
                    _grids.RateScale = (CompressionRateScale) menuItem.ScalingArgument;
                    break;
                case WaveformCommand.ScaleByCustomParameters:
                    _grids.SetWaveformScaling(menuItem.Waveform, menuItem.ScalingBoxCount, menuItem.ScalingMinValue, menuItem.ScalingMaxValue);
                    break;
            }
        }

        /// <summary>
        /// Call after the screen calibration changes.
        /// </summary>
        public void ResetCalibration()
        {
            _parameters.ResetCalibration();
            _grids.ResetCalibration();
        }

        /// <summary>
        /// Prepares the condensed summary for the area between top, left, bottom and right (device
        /// units): grids of GridDuration seconds each, with the channels and scales shown on
        /// screen.
        /// </summary>
        public void BeginPrintingSummary(IGraphics graphics, int top, int left, int bottom, int right, bool isPrinting)
        {
            _summaryGraphics = graphics;
            _summaryParameters = new ViewerParameters
                {
                    IsSummary = true,
                    IsPrinting = isPrinting,
                    DateTimeAdjustmentDays = DateTimeAdjustmentDays,
                    Graphics = graphics
                };
            if (_labelFontSize != 0)
            {
                _summaryParameters.LabelFontSize = _labelFontSize;
            }
            if (_smallLabelFontSize != 0)
            {
                _summaryParameters.SmallLabelFontSize = _smallLabelFontSize;
            }
            _summaryGrids = new Grids(_summaryParameters)
                {
                    Statistics = Statistics,
                    DeviceEpisode = _grids.DeviceEpisode,
                    GridDuration = GridDuration,
                    RateScale = _grids.RateScale
                };
            foreach (var channel in Enum.GetValues(typeof (TrueCPRChannel)).Cast<TrueCPRChannel>().Where(ch => ch != TrueCPRChannel.Invalid))
            {
                _summaryGrids.SetWaveformVisibility(channel, _grids.GetWaveformVisibility(channel));
            }
            _summaryGrids.CopyAdditionalWaveformScalings(_grids);

            var state = graphics.Save();
            try
            {
                graphics.SetMapMode(MappingModes.Himetric);
                _summaryRectangleHm = new Rect(left, top, right, bottom);
                graphics.DevicePtsToLogicPtsRect(ref _summaryRectangleHm);
                _summaryGrids.LayoutForPrinting(_summaryRectangleHm);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// Draws as many summary grids as fit the area given to BeginPrintingSummary, up to the
        /// end of the depth waveform. continueTimeline false starts at power-on; true goes on where
        /// the previous page ended.
        /// </summary>
        public void PrintPage(bool continueTimeline)
        {
            var report = _summaryGrids.DeviceEpisode.Report();
            if (!continueTimeline)
            {
                _summaryGrids.BeginOfInterval = report.PowerOnDateTime;
            }

            IWaveform depthWaveform;
            if (!report.Waveforms().FindLead((short) TrueCPRLeadId.TrueCPR_DEPTH, out depthWaveform) || depthWaveform.Segments().Count == 0)
            {
                return;
            }
            var end = depthWaveform.Segments().Cast<ISegment>().Max(segment => segment.EndDate);

            var state = _summaryGraphics.Save();
            try
            {
                _summaryGraphics.SetMapMode(MappingModes.Himetric);
                var height = _summaryRectangleHm.Top - _summaryRectangleHm.Bottom;
                for (var indexOnPage = 0; (indexOnPage + 1)*_summaryGrids.TotalHeightHm <= height && _summaryGrids.BeginOfInterval < end; indexOnPage++)
                {
                    _summaryGrids.Draw(indexOnPage);
                }
            }
            finally
            {
                _summaryGraphics.Restore(state);
            }
        }

        #endregion
    }
}
