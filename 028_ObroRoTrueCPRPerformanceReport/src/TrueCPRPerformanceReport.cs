/*
 * Draws a two-page CPR performance report for one device episode, on a printer or any other
 * IGraphics surface, and is exposed to COM callers. AttachPDO must run first: it stores the
 * episode and triggers the lazily calculated Statistics that every later drawing step reads.
 * BeginPrinting then computes a scale factor and the scaled layout sizes from the target surface
 * and stores the print area, and PrintPage draws page 1 (headings, dials and text figures) or page
 * 2 (waveforms, handed to a TrueCPRViewer). Draw puts both parts on one surface, with the
 * waveforms below the statistics. All layout runs in Himetric logical units, where y grows upward,
 * so moving down the page means subtracting from a shared top cursor.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Common.FeatureKey.Abstract;
using ObroRo.CSS.Renderer;
using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.LNGdiObjectsFactory;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract;
using ObroRo.TrueCPRPerformanceReport.Abstract;
using ObroRo.TrueCPRPerformanceReport.Properties;
using ObroRo.TrueCPRStatistics;
using ObroRo.TrueCPRViewCtrl;
using StringAlignment = System.Drawing.StringAlignment;

namespace ObroRo.TrueCPRPerformanceReport
{
    [ComVisible(true)]
    [Guid("2F243EA4-60C0-4098-9F9B-C2CA16871167")]
    [ComDefaultInterface(typeof (ITrueCPRPerformanceReport))]
    [ProgId("RS10v1TrueCPRPerformanceReport.TrueCPRPerformanceReport")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TrueCPRPerformanceReport : ITrueCPRPerformanceReport
    {
        /// <summary>
        /// Page count that BeginPrinting returns and the only valid range (1 to 2) that PrintPage
        /// accepts.
        /// </summary>
        private const short PageCount = 2;
        /// <summary>
        /// Passed to the viewer, and used in MeasureCondensedWaveformsSection as the number of
        /// seconds covered by one waveform section.
        /// </summary>
        private const uint GridDuration = 900; // 15 minutes
        private const string FontFamily = "MS Shell Dlg";
        private const int FontStyle = (int) System.Drawing.FontStyle.Regular; // Normal

        //Print area heights and widths in hundredths of a millimeter
        private const int HeadingHeightHm = 800;
        /// <summary>
        /// These base sizes are multiplied by _sizeCorrectionFactor in InitializeSizes before use.
        /// </summary>
        private const int WideDialWidthHm = 5000;
        private const int NarrowDialWidthHm = 3500;
        private const int GapWidthHm = 1000;
        private const int VerticalIndentHm = 300;
        /// <summary>
        /// InitializeSizes divides the logical width of one device inch by this value. A surface
        /// where one inch maps to exactly 2540 logical units therefore gets a factor of 1.0.
        /// </summary>
        private const double InchToHmFactor = 25.4*100; // 25.4mm in inch, 100 hundredths in mm
        private static readonly Color HeadingColor = Color.FromArgb(166, 166, 166);
        /// <summary>
        /// Static brush that fills every heading bar. Instances share it.
        /// </summary>
        private static readonly Brush HeadingBrush = new SolidBrush(HeadingColor);
        private readonly GdiObjectsFactory _gdiObjectsFactory = new GdiObjectsFactory();

        /// <summary>
        /// Looked up once per instance. It supplies depth units, the pause threshold, the goal
        /// ranges and the feature key that the report reads.
        /// </summary>
        private readonly IConfigurationService _configurationService =
            ApplicationWideServices.Lookup<IConfigurationService>();

        /// <summary>
        /// Stays 1.0 until InitializeSizes runs. The fonts and the Dial take the value in effect
        /// when they are first created.
        /// </summary>
        private double _sizeCorrectionFactor = 1.0;
        private IDeviceEpisode _deviceEpisode;
        private IGraphics _graphics;
        /// <summary>
        /// Print area converted to logical units by BeginPrinting. PrintPerformancePage rewrites
        /// its Bottom to mark how far page 1 reached.
        /// </summary>
        private Rect _printingRectangleHm;
        /// <summary>
        /// Running y position of the next element. It is decreased after each drawn block because
        /// Himetric y increases upward.
        /// </summary>
        private float _currentElementTop;
        private TrueCPRViewer _viewer;
        /// <summary>
        /// Whole area in device coordinates, given to the viewer for the waveforms. Draw moves its
        /// Top down to below the statistics.
        /// </summary>
        private Rect _rawDataArea;

        //Scaled print element sizes
        private readonly bool _isPrinting;
        /// <summary>
        /// Layout sizes in logical units, computed by InitializeSizes from the Hm constants.
        /// </summary>
        private float _headingHeight;
        private float _wideDialWidth;
        private float _narrowDialWidth;
        /// <summary>
        /// Width of the depth column when recoil is shown: two narrow dials, one wide dial and a
        /// half gap.
        /// </summary>
        private float _compressionDepthWidth;
        private float _gapWidth;
        private float _minGapWidth;
        private float _verticalIndent;

        //Scaled print resources
        private Font _labelFont;
        private Font _boldLabelFont;
        private Font _smallLabelFont;
        private Font _headingFont;

        //Scaled print element size
        private int _stringHeight;
        /// <summary>
        /// Single Dial reused for every gauge on the page. PrintDial resets all of its settings
        /// before each draw.
        /// </summary>
        private Dial _dial;

        /// <summary>
        /// COM clients create the object through this parameterless constructor, so COM-created
        /// reports always run in printing mode.
        /// </summary>
        public TrueCPRPerformanceReport() : this(true)
        {
        }

        /// <summary>
        /// isPrinting is only forwarded to the viewer's BeginPrintingSummary. CompressionsDuration
        /// starts at OLE Automation date zero until AttachPDO adds the measured span to it.
        /// </summary>
        public TrueCPRPerformanceReport(bool isPrinting)
        {
            _isPrinting = isPrinting;
            DateTimeAdjustmentDays = 0;
            CompressionsDuration = DateTime.FromOADate(0);
        }

        /// <summary>
        /// Read from configuration on every access rather than cached, so a units change shows up
        /// in later dials and labels.
        /// </summary>
        private DEPTH_UNITS DepthMeasureUnits
        {
            get { return _configurationService.Configuration.FeatureSpecificSettings.MeasurementUnits.Depth; }
        }

        /// <summary>
        /// Inserted into the long-pauses label text by PrintSummaryStatistics.
        /// </summary>
        private int LongPausesThreshold
        {
            get {return _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SummaryCompressionPauseThreshold;}
        }

        /// <summary>
        /// Font size is 400 scaled world units, so the text follows the logical mapping. The font
        /// is built on first access and cached, so later factor changes do not resize it.
        /// </summary>
        private Font LabelFont
        {
            get
            {
                return _labelFont ?? (_labelFont = _gdiObjectsFactory.CreateFontFamilyFStyleGUnit(FontFamily,
                                                            (float) (400*_sizeCorrectionFactor), FontStyle, ComGraphicsUnit.World));
            }
        }

        private Font BoldLabelFont
        {
            get
            {
                return _boldLabelFont ?? (_boldLabelFont = _gdiObjectsFactory.CreateFontFamilyFStyleGUnit(FontFamily,
                                                                (float) (400*_sizeCorrectionFactor), (int) System.Drawing.FontStyle.Bold, ComGraphicsUnit.World));
            }
        }

        private Font SmallLabelFont
        {
            get
            {
                return _smallLabelFont ?? (_smallLabelFont = _gdiObjectsFactory.CreateFontFamilyFStyleGUnit(FontFamily,
                                                                (float) (320*_sizeCorrectionFactor), FontStyle, ComGraphicsUnit.World));
            }
        }

        private Font HeadingFont
        {
            get
            {
                return _headingFont ?? (_headingFont = _gdiObjectsFactory.CreateFontFamilyFStyleGUnit(FontFamily,
                                                                   (float) (500*_sizeCorrectionFactor), FontStyle, ComGraphicsUnit.World));
            }
        }

        /// <summary>
        /// Line height used for all row spacing. It is the height of "O" in LabelFont rounded half
        /// up (for example 423.6 becomes 424). Zero means not measured yet, and it needs _graphics
        /// to be set first.
        /// </summary>
        private int StringHeight
        {
            get
            {
                if (_stringHeight == 0)
                {
                    var size = _graphics.MeasureString("O", LabelFont);
                    _stringHeight = (int) (size.Height + 0.5);
                }
                return _stringHeight;
            }
        }

        public double DateTimeAdjustmentDays { get; set; }
        public DateTime CompressionsDuration { get; private set; }

        /// <summary>
        /// Created on first use with the current surface, small font and scale factor.
        /// BeginPrinting clears it so the next use binds to the new surface.
        /// </summary>
        private Dial Dial
        {
            get
            {
                return _dial ?? (_dial = new Dial(_graphics, SmallLabelFont, _sizeCorrectionFactor));
            }
        }

        private Statistics _statistics;
        /// <summary>
        /// Attaches a new Statistics to the current episode on first access. It recalculates
        /// whenever IsCalculated is false, setting the depth units first so the calculation uses
        /// the configured units. _deviceEpisode must already be assigned.
        /// </summary>
        private Statistics Statistics
        {
            get
            {
                if (_statistics == null)
                {
                    _statistics = new Statistics();
                    _statistics.AttachPDO(_deviceEpisode);
                }

                if (!_statistics.IsCalculated)
                {
                    _statistics.DepthMeasureUnits = DepthMeasureUnits;
                    _statistics.Calculate();
                }

                return _statistics;
            }
        }

        private bool? _isRecoilFeatuerOn;
        /// <summary>
        /// Feature-key check done once and cached for the object's lifetime. It switches the depth
        /// section between one wide layout and a narrow depth-plus-recoil layout, and it selects
        /// the sweep value used in MeasureCondensedWaveformsSection.
        /// </summary>
        private bool IsRecoilFeatuerOn
        {
            get {
                if (!_isRecoilFeatuerOn.HasValue)
                {
                    IFeatureKeyInfo trueCprFKI = _configurationService.Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;
                    _isRecoilFeatuerOn = trueCprFKI.IsEnabled(TraitTypeEnum.DisplayRecoilData);
                }
                return _isRecoilFeatuerOn.Value;
            }
        }

        /// <summary>
        /// The episode must be stored before Statistics is read, because the getter attaches the
        /// episode on its first call. The resulting duration is date zero plus the compression
        /// span.
        /// </summary>
        public void AttachPDO(IDeviceEpisode episode)
        {
            _deviceEpisode = episode;
            CompressionsDuration = DateTime.FromOADate(0) + Statistics.CompressionsDuration;
        }

        /// <summary>
        /// COM entry point. It draws through the renderer's graphics and returns the page count.
        /// </summary>
        public short BeginPrinting(IRenderer renderer, int top, int left, int bottom, int right)
        {
            return BeginPrinting(renderer.Graphics, top, left, bottom, right);
        }

        /// <summary>
        /// Built at most once between BeginPrinting calls, which null it. It receives the report's
        /// Statistics so it does not calculate its own, and it takes the current
        /// DateTimeAdjustmentDays.
        /// </summary>
        private void InitializeViewer()
        {
            if (_viewer == null)
            {
                _viewer = new TrueCPRViewer
                              {
                                  LabelFontSize = 300,
                                  SmallLabelFontSize = 250,
                                  DateTimeAdjustmentDays = DateTimeAdjustmentDays,
                                  GridDuration = GridDuration,
                                  Statistics = Statistics
                              };
                _viewer.AttachPDO(_deviceEpisode);
            }
        }

        public void PrintPage(IRenderer renderer, int pageNumber)
        {
            PrintPage(renderer.Graphics, pageNumber);
        }

        /// <summary>
        /// Lays out three stacked sections: summary, depth (with optional recoil) and rate. Each
        /// section draws a heading bar, drops the cursor by the heading height plus an indent, and
        /// draws dials whose labels are padded to a shared row count. It then drops by those rows
        /// plus one line, one dial height and an indent. With factor 1.0, each heading step drops
        /// the cursor 1100 units.
        /// </summary>
        private void PrintPerformancePage()
        {
            _currentElementTop = _printingRectangleHm.Top;

            PrintHeadingBar(_printingRectangleHm.Left,
                            _printingRectangleHm.Right - _printingRectangleHm.Left,
                            Resources.Report_Heading_Summary);

            _currentElementTop -= _headingHeight + _verticalIndent;
            // Line counts come from splitting on CRLF or LF. With a 2-line ratio label and a
            // 3-line good-compressions label, both dials start 3 lines down so they stay aligned.
            string[] ratioStrings = Resources.Report_Label_CompressionRatio.Split(new[] {"\r\n", "\n"}, StringSplitOptions.None);
            string[] goodCompressionsStrings = Resources.Report_Label_GoodCompressions.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            int compressionStatsRowsCount = Math.Max(ratioStrings.Length, goodCompressionsStrings.Length);
            PrintCompresionRatioStatistics(compressionStatsRowsCount);
            PrintGoodCompressionsStatistics(compressionStatsRowsCount);
            PrintSummaryStatistics();

            // Next block size
            _currentElementTop -= StringHeight*(compressionStatsRowsCount + 1) + Dial.FullHeight + _verticalIndent;
            // Without recoil, the depth heading spans the full width. With recoil, it covers only
            // the depth column and a second heading fills the rest.
            float compressionDepthWidth = IsRecoilFeatuerOn ? _compressionDepthWidth : (_printingRectangleHm.Right - _printingRectangleHm.Left);
            PrintHeadingBar(_printingRectangleHm.Left, (int) compressionDepthWidth, Resources.Report_Heading_CompressionDepth);

            float left2 = 0;
            if (IsRecoilFeatuerOn)
            {
                // The recoil column starts one gap to the right of the depth column and runs to
                // the right edge.
                left2 = _printingRectangleHm.Left + _compressionDepthWidth + _gapWidth;
                PrintHeadingBar((int) left2,
                                _printingRectangleHm.Right - (int) left2,
                                Resources.Report_Heading_CompressionRecoil);
            }

            _currentElementTop -= _headingHeight + _verticalIndent;
            string[] depthStrings = Resources.Report_Label_CompressionDepth.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            string[] inTargetPercentStrings = Resources.Report_Label_DepthInTargetPercent.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            compressionStatsRowsCount = Math.Max(depthStrings.Length, inTargetPercentStrings.Length);
            PrintCompresionDepthStatistics(compressionStatsRowsCount);
            // The too-shallow/too-deep frame ends at the right edge of the depth column.
            PrintShallowDepthStatistics(_printingRectangleHm.Left + compressionDepthWidth);
            if (IsRecoilFeatuerOn)
            {
                PrintCompressionRecoilStatistics(left2, compressionStatsRowsCount);
            }

            // Next block size
            _currentElementTop -= StringHeight * (compressionStatsRowsCount + 1) + Dial.FullHeight + _verticalIndent;
            PrintHeadingBar(_printingRectangleHm.Left,
                            _printingRectangleHm.Right - _printingRectangleHm.Left,
                            Resources.Report_Heading_CompressionRate);

            _currentElementTop -= _headingHeight + _verticalIndent;
            PrintCompressionRateStatistics();
            PrintSlowFastCompressionsStatistics();

            // Bottom becomes the lowest point of the rate section: three indents, one dial height
            // and three lines below the cursor. Draw uses it to place the waveforms.
            _printingRectangleHm.Bottom = (int)(_currentElementTop - 3 * _verticalIndent - Dial.FullHeight - StringHeight * 3);
        }

        /// <summary>
        /// Draws a grey bar with a centred title. If the title is wider than the bar, the bar grows
        /// to the title width by moving its left edge, so the right edge stays put. For example, a
        /// width of 3000 and a title of 3400 moves left back by 400.
        /// </summary>
        private void PrintHeadingBar(int left, int width, string title)
        {
            SizeF size = _graphics.MeasureString(title, HeadingFont);
            if (size.Width > width)
            {
                left -= (int) (size.Width - width);
                width = (int) size.Width;
            }

            // Rect takes left, top, right, bottom. Bottom sits one heading height below top
            // because y decreases downward.
            var rect = new Rect(left,
                                (int) _currentElementTop, left + width, (int) (_currentElementTop - _headingHeight));
            _graphics.FillRect(HeadingBrush, rect);

            float x = left + width/2 - size.Width/2;
            // Because y grows upward, half the bar height down plus half the text height up sets
            // the text's top so that the text is vertically centred in the bar.
            float y = _currentElementTop - _headingHeight/2 + size.Height/2;
            _graphics.DrawString2F(title, HeadingFont, Brushes.Black, x, y);
        }

        /// <summary>
        /// First summary column. The 0 to 100 dial has marks every 10. A hidden goal passes 0 and
        /// 0, which PrintDial treats as no goal region. Below the dial, the ratio string is split
        /// after its last space into a small-font head and a bold tail.
        /// </summary>
        private void PrintCompresionRatioStatistics(int labelsRowCount)
        {
            bool isRatioVisible = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.IsCompressionsRatioGoalVisible;
            float min = isRatioVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.CompressionsRatioMin : 0;
            float max = isRatioVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.CompressionsRatioMax : 0;
            float left = _printingRectangleHm.Left + _minGapWidth;
            PrintLabelCenter(left, _currentElementTop, _wideDialWidth, Resources.Report_Label_CompressionRatio);
            PrintDial(left, _currentElementTop - StringHeight*labelsRowCount, _wideDialWidth, 0, 100, 10, min, max,
                      Statistics.CompressionRatio);
            PrintTwoLabelsCenter(left, _currentElementTop - StringHeight*labelsRowCount - Dial.FullHeight, _wideDialWidth,
                                Statistics.CompressionRatioString, SmallLabelFont, BoldLabelFont, true);
        }

        /// <summary>
        /// Second summary column, starting one wide dial plus another half gap to the right of the
        /// first.
        /// </summary>
        private void PrintGoodCompressionsStatistics(int labelsRowCount)
        {
            bool isGoodCompressionsGoalVisible = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.IsGoodCompressionsGoalVisible;
            float min = isGoodCompressionsGoalVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.GoodCompressionsMin : 0;
            float max = isGoodCompressionsGoalVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.GoodCompressionsMax : 0;
            float left = _printingRectangleHm.Left + _minGapWidth + _wideDialWidth + _minGapWidth;
            PrintLabelCenter(left, _currentElementTop, _wideDialWidth, Resources.Report_Label_GoodCompressions);
            PrintDial(left, _currentElementTop - StringHeight * labelsRowCount, _wideDialWidth, 0, 100, 10, min, max,
                      Statistics.GoodCompressionsPercent);
            PrintTwoLabelsCenter(left, _currentElementTop - StringHeight * labelsRowCount - Dial.FullHeight, _wideDialWidth,
                                Statistics.GoodCompressionsString, SmallLabelFont, BoldLabelFont, true);
        }

        /// <summary>
        /// Third summary column, after two wide dials, two half gaps and a full gap. It holds three
        /// wrapped label/value blocks stacked downward, each starting where the previous one ended,
        /// then a frame from this column to the right edge.
        /// </summary>
        private void PrintSummaryStatistics()
        {
            float left = _printingRectangleHm.Left + _minGapWidth + _wideDialWidth*2 + _minGapWidth + _gapWidth;
            var pos = new PointF(left, _currentElementTop);
            RenderMultiLineTextBlock(Resources.Report_Label_LongestPause, Statistics.LongestPauseString, pos, out pos);
            RenderMultiLineTextBlock(string.Format(Resources.Report_Label_LongPausesNumber, LongPausesThreshold), Statistics.PausesLongerThan10SecondsCount.ToString(), pos, out pos);
            RenderMultiLineTextBlock(Resources.Report_Label_LongestIntervalWOGoodCompressions, Statistics.LongestIntervalWithoutGoodCompressionString, pos, out pos);
            PrintFrame(left, pos.Y + StringHeight, _printingRectangleHm.Right);
        }

        /// <summary>
        /// Wraps the label into lines no wider than a wide dial. MeasureCharCount is called on the
        /// unwritten remainder and the fitted characters are drawn, repeating until the label is
        /// used up. The value is drawn only beside the last line, one dial width to the right. An
        /// empty label ends after one pass with just the value. nextPos lies one blank line below
        /// the block.
        /// </summary>
        private void RenderMultiLineTextBlock(string label, string value, PointF pos, out PointF nextPos)
        {
            int start = 0;
            string substr = label;
            float top = pos.Y;
            float labelLeft = pos.X + _wideDialWidth;
            var labelWidth = (int) (_wideDialWidth + 0.5);
            bool lastStr;
            int charsFitted = 0;
            do
            {
                SizeF size =
                    _graphics.MeasureCharCount(substr.Substring(start), LabelFont, labelWidth, StringHeight,
                                               new StringFormat {Trimming = StringTrimming.Word}, out charsFitted);
                _graphics.DrawString2F(substr.Substring(start, charsFitted), LabelFont, Brushes.Black, pos.X, top);
                start += charsFitted;
                lastStr = start == substr.Length;
                if (lastStr)
                {
                    _graphics.DrawString2F(value, LabelFont, Brushes.Black, labelLeft, top);
                }
                // Steps down by the measured height of the line just drawn.
                top -= size.Height;
            } while (!lastStr);
            top -= StringHeight;
            nextPos = new PointF(pos.X, top);
        }

        /// <summary>
        /// Draws an L-shaped frame: a vertical line from the section top down to below the labels,
        /// and a bottom line across to right. Both are offset by the vertical indent, which is also
        /// used as the horizontal margin on the left.
        /// </summary>
        private void PrintFrame(float labelLeft, float labelBottom, float right)
        {
            labelBottom -= _verticalIndent;
            var left = labelLeft - _verticalIndent;
            _graphics.DrawLine4F(Pens.Black, left, _currentElementTop, left, labelBottom); //left
            _graphics.DrawLine4F(Pens.Black, left, labelBottom, right, labelBottom); //bottom
        }

        /// <summary>
        /// Draws the depth median dial and the depth-in-target dial. Narrow dials flush left are
        /// used when recoil is on, and wide dials after a half gap otherwise. The scale runs 0 to
        /// 10 with marks of 1 for centimetres, or 0 to 4 with marks of 0.5 for inches. The goal
        /// settings are scaled by 0.01 or by 0.01/2.54, so a setting of 500 becomes 5.0 on the cm
        /// dial and about 1.97 on the inch dial.
        /// </summary>
        private void PrintCompresionDepthStatistics(int labelsRowCount)
        {
            float dialWidth = IsRecoilFeatuerOn ? _narrowDialWidth : _wideDialWidth;
            float left = IsRecoilFeatuerOn ? _printingRectangleHm.Left : (_printingRectangleHm.Left + _minGapWidth);
            var units = DepthMeasureUnits == DEPTH_UNITS.DEPTH_UNITS_CM ? Resources.Report_Units_Cm : Resources.Report_Units_Inches;
            PrintLabelCenter(left, _currentElementTop, dialWidth, string.Format(Resources.Report_Label_CompressionDepth, units));
            float maxDial = DepthMeasureUnits == DEPTH_UNITS.DEPTH_UNITS_CM ? 10 : 4;
            float markInterval = DepthMeasureUnits == DEPTH_UNITS.DEPTH_UNITS_CM ? 1 : 0.5f;
            double unitsConversion = DepthMeasureUnits == DEPTH_UNITS.DEPTH_UNITS_CM ? 0.01 : 0.003937007874015748;
            var minDepthSetting = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthMin;
            var maxDepthSetting = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthMax;
            bool isDepthVisible = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.IsCompressionDepthGoalVisible;
            float minDepth = (float)(minDepthSetting * unitsConversion);
            float maxDepth = (float)(maxDepthSetting * unitsConversion);
            PrintDial(left, _currentElementTop - StringHeight*labelsRowCount, dialWidth, 0, maxDial, markInterval,
                      isDepthVisible ? minDepth : 0, isDepthVisible ? maxDepth : 0, Statistics.CompressionDepthMedian);
            // With detachTail false, the depth string splits before its first space: the number is
            // bold and the remainder small.
            PrintTwoLabelsCenter(left, _currentElementTop - StringHeight * labelsRowCount - Dial.FullHeight, dialWidth,
                                 Statistics.CompressionDepthString, BoldLabelFont, SmallLabelFont, false);
            left += dialWidth + _minGapWidth;

            // The converted goal limits and units are also put into the second dial's label text.
            PrintLabelCenter(left, _currentElementTop, dialWidth,
                             string.Format(Resources.Report_Label_DepthInTargetPercent, minDepth, maxDepth, units));
            bool isPercentageInTargetVisible = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.IsCompressionDepthPercentageInTargetGoalVisible;
            float minPercentageInTarget = isPercentageInTargetVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthPercentageInTargetMin : 0;
            float maxPercentageInTarget = isPercentageInTargetVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionDepthPercentageInTargetMax : 0;
            PrintDial(left, _currentElementTop - StringHeight*labelsRowCount, dialWidth, 0, 100, 10,
                      minPercentageInTarget, maxPercentageInTarget, Statistics.InTargetDepthPercent);
            PrintTwoLabelsCenter(left, _currentElementTop - StringHeight * labelsRowCount - Dial.FullHeight, dialWidth,
                                 Statistics.InTargetDepthCompressionsString, SmallLabelFont, BoldLabelFont);
        }

        /// <summary>
        /// Text figures for too-shallow and too-deep compressions, placed right of the two depth
        /// dials. With recoil, they start a third of a gap past two narrow dials, and the values
        /// align at the wider of the two measured labels. Otherwise they start a full gap past two
        /// wide dials, with values one wide dial width to the right. The rows are two lines apart.
        /// </summary>
        private void PrintShallowDepthStatistics(float right)
        {
            float left, width, valueLeft;
            if (IsRecoilFeatuerOn)
            {
                width = _narrowDialWidth;
                left = _printingRectangleHm.Left + width + _minGapWidth + width + _gapWidth / 3;
                SizeF size1 = _graphics.MeasureString(Resources.Report_Label_TooShallow, LabelFont);
                float width1 = size1.Width;
                float width2 = _graphics.MeasureString(Resources.Report_Label_TooDeep, LabelFont).Width;
                valueLeft = left + Math.Max(width1, width2);
            }
            else
            {
                width = _wideDialWidth;
                left = _printingRectangleHm.Left + _minGapWidth + width + _minGapWidth + width + _gapWidth;
                valueLeft = left + width;
            }
            float top = _currentElementTop;
            _graphics.DrawString2F(Resources.Report_Label_TooShallow, LabelFont, Brushes.Black, left, top);
            _graphics.DrawString2F(Statistics.TooShallowCompressionsString, LabelFont, Brushes.Black, valueLeft, top);
            top -= StringHeight*2;
            _graphics.DrawString2F(Resources.Report_Label_TooDeep, LabelFont, Brushes.Black, left, top);
            _graphics.DrawString2F(Statistics.TooDeepCompressionsString, LabelFont, Brushes.Black, valueLeft, top);
            PrintFrame(left, top - StringHeight, right);
        }

        /// <summary>
        /// Full-recoil dial inside the recoil column, shifted right by one more gap. It uses a 0 to
        /// 100 scale with marks every 10.
        /// </summary>
        private void PrintCompressionRecoilStatistics(float left, int labelsRowCount)
        {
            bool isFullRecoilPercentGoalVisible = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.IsCompressionsWithFullRecoilGoalVisible;
            float minPercentage = isFullRecoilPercentGoalVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionsWithFullRecoilMin : 0;
            float maxPercentage = isFullRecoilPercentGoalVisible ? _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.TrueCprConfiguration.CompressionsWithFullRecoilMax : 0;

            PrintLabelCenter(left + _gapWidth, _currentElementTop, _wideDialWidth, Resources.Report_Label_FullRecoilPercent);
            PrintDial(left + _gapWidth, _currentElementTop - StringHeight*labelsRowCount, _wideDialWidth, 0, 100, 10,
                      minPercentage, maxPercentage, Statistics.FullRecoilPercent);
            PrintTwoLabelsCenter(left + _gapWidth, _currentElementTop - StringHeight * labelsRowCount - Dial.FullHeight, _wideDialWidth,
                                 Statistics.FullRecoilCompressionsString, SmallLabelFont, BoldLabelFont);
        }

        /// <summary>
        /// Rate dials always start two lines below the cursor instead of using a measured label row
        /// count. The first dial runs 0 to 200 with marks every 20.
        /// </summary>
        private void PrintCompressionRateStatistics()
        {
            bool isRateRangeVisible = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.IsCompressionRateGoalVisible;
            int rateRangeMin = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.CompressionRateMin;
            int rateRangeMax = _configurationService.Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.CompressionRateMax;
            float left = _printingRectangleHm.Left + _minGapWidth;

            PrintLabelCenter(left, _currentElementTop, _wideDialWidth, Resources.Report_Label_CompressionRate);
            PrintDial(left, _currentElementTop - StringHeight*2, _wideDialWidth, 0, 200, 20, isRateRangeVisible ? rateRangeMin : 0, isRateRangeVisible ? rateRangeMax : 0,
                      Statistics.CompressionRate);
            // Splits before the first '/': for a text such as "110/min", "110" is bold and "/min"
            // small. This relies on the string containing '/'.
            PrintTwoLabelsCenter(left, _currentElementTop - StringHeight * 2 - Dial.FullHeight, _wideDialWidth,
                                 Statistics.CompressionRateString, BoldLabelFont, SmallLabelFont, false, '/');

            left += _wideDialWidth + _minGapWidth;
            PrintLabelCenter(left, _currentElementTop, _wideDialWidth,
                             string.Format(Resources.Report_Label_RateInTargetPercent, rateRangeMin, rateRangeMax));
            PrintDial(left, _currentElementTop - StringHeight*2, _wideDialWidth, 0, 100, 10, 0, 0,
                      Statistics.InTargetRatePercent);
            PrintTwoLabelsCenter(left, _currentElementTop - StringHeight * 2 - Dial.FullHeight, _wideDialWidth,
                                Statistics.InTargetRateCompressionsString, SmallLabelFont, BoldLabelFont);
        }

        /// <summary>
        /// Too-slow and too-fast figures in the third column, framed to the right edge. Here width
        /// is the x position of the values, one wide dial width right of the labels.
        /// </summary>
        private void PrintSlowFastCompressionsStatistics()
        {
            float left = _printingRectangleHm.Left + _minGapWidth + _wideDialWidth + _wideDialWidth + _gapWidth +
                         _minGapWidth;
            float width = left + _wideDialWidth;
            float top = _currentElementTop;
            _graphics.DrawString2F(Resources.Report_Label_TooSlow, LabelFont, Brushes.Black, left, top);
            _graphics.DrawString2F(Statistics.TooSlowCompressionsString, LabelFont, Brushes.Black, width, top);
            top -= StringHeight*2;
            _graphics.DrawString2F(Resources.Report_Label_TooFast, LabelFont, Brushes.Black, left, top);
            _graphics.DrawString2F(Statistics.TooFastCompressionsString, LabelFont, Brushes.Black, width, top);
            PrintFrame(left, top - StringHeight, _printingRectangleHm.Right);
        }

        /// <summary>
        /// Sets every property of the shared Dial on each call so no setting carries over from the
        /// previous gauge. The goal region is shown only when goalMin differs from goalMax, so 0
        /// and 0 hide it.
        /// </summary>
        private void PrintDial(float left, float top, float width, float min, float max, float markInteval, float goalMin, float goalMax, double value)
        {
            Dial.MinValue = min;
            Dial.MaxValue = max;
            Dial.GoalRgnMinValue = goalMin;
            Dial.GoalRgnMaxValue = goalMax;
            Dial.GoalRgnVisible = goalMin != goalMax;
            Dial.MarkInterval = markInteval;
            Dial.Value = (float) value;
            Dial.Draw(left, top, width);
        }

        private void PrintLabelCenter(float left, float top, float width, string label)
        {
            string[] lines = label.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            Font font = BoldLabelFont;
            float cTop = top;
            for (int lineNumber = 1; lineNumber <= lines.Length; lineNumber++)
            {
                SizeF size = _graphics.MeasureString(lines[lineNumber - 1], font);
                float cLeft = left + width / 2 - size.Width / 2;
                _graphics.DrawString2F(lines[lineNumber - 1], font, Brushes.Black, cLeft, cTop);
                cTop -= size.Height;
                if (lineNumber + 1 == lines.Length)
                {
                    font = SmallLabelFont;
                }
            }
        }

        /// <summary>
        /// Splits label into two segments drawn in two fonts and centres their combined width. With
        /// detachTail, the cut is after the last separator, which stays in the first segment. With
        /// no separator, the first segment is empty. Without detachTail, the cut is before the
        /// first separator. The first segment is right-aligned in its box and the second
        /// left-aligned in the adjacent box, both vertically centred on the taller height without
        /// wrapping.
        /// </summary>
        private void PrintTwoLabelsCenter(float left, float top, float width, string label, Font font1, Font font2,
            bool detachTail = true, char separator = ' ')
        {
            int tailIndex = detachTail ? label.LastIndexOf(separator) : label.IndexOf(separator) - 1;
            string firstSegm = label.Substring(0, tailIndex + 1);
            string lastSegm = label.Substring(tailIndex + 1);
            SizeF size1 = _graphics.MeasureString(firstSegm, font1);
            SizeF size2 = _graphics.MeasureString(lastSegm, font2);
            float cLeft = left + width/2 - (size1.Width + size2.Width)/2;
            var format = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Far,
                FormatFlags = StringFormatFlags.NoWrap,
                Trimming = StringTrimming.None
            };
            var rect = new Rect((int) cLeft, (int) top, (int) (cLeft + size1.Width),
                                (int) (top - Math.Max(size1.Height, size2.Height)));
            _graphics.DrawStringRect(firstSegm, font1, Brushes.Black, rect, format);
            format.Alignment = StringAlignment.Near;
            rect = new Rect((int)(cLeft + size1.Width), (int)top, (int)(cLeft + size1.Width + size2.Width),
                                (int)(top - Math.Max(size1.Height, size2.Height)));
            _graphics.DrawStringRect(lastSegm, font2, Brushes.Black, rect, format);
        }

        /// <summary>
        /// The viewer receives the raw device-coordinate area and the printing flag, then prints
        /// its summary into it.
        /// </summary>
        private void PrintWaveformsPage()
        {
            InitializeViewer();
            _viewer.BeginPrintingSummary(_graphics, _rawDataArea.Top, _rawDataArea.Left, _rawDataArea.Bottom,  _rawDataArea.Right, _isPrinting);
            _viewer.PrintPage(false);
        }

        /// <summary>
        /// Saves the caller's graphics state and switches to Himetric so the scale factor and the
        /// rectangle conversion both use logical units. It then restores the state in finally, so
        /// the caller's mapping mode is unchanged. The Dial and viewer are cleared so they are
        /// rebuilt for this surface. _graphics keeps the surface for later page calls.
        /// </summary>
        private short BeginPrinting(IGraphics graphics, int top, int left, int bottom, int right)
        {
            AbstractGraphicsState state = graphics.Save();
            try
            {
                graphics.SetMapMode(MappingModes.Himetric);
                _dial = null;
                InitializeSizes(graphics);
                _viewer = null;
                var fullRect = new Rect(left, top, right, bottom);
                // The raw area stays in device coordinates, while _printingRectangleHm is
                // converted to logical units just below.
                _rawDataArea = fullRect;
                var rect = new Rectangle(left, top, right - left, bottom - top);
                _printingRectangleHm = new Rect(rect.Left, rect.Top, rect.Right, rect.Bottom);
                graphics.DevicePtsToLogicPtsRect(ref _printingRectangleHm);
                return (PageCount);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// Maps one device inch (DpiX points) to logical units. Dividing by 2540 gives the factor
        /// every layout size is multiplied by. If one inch converts to 1270 logical units, the
        /// factor is 0.5 and a wide dial becomes 2500 units.
        /// </summary>
        private void InitializeSizes(IGraphics graphics)
        {
            _graphics = graphics;
            var p = new Point(_graphics.DpiX, 0);
            _graphics.DevicePtsToLogicPtsPt(ref p);
            _sizeCorrectionFactor = p.X/InchToHmFactor;
            _headingHeight = HeadingHeightHm*(float) _sizeCorrectionFactor;
            _wideDialWidth = WideDialWidthHm*(float)_sizeCorrectionFactor;
            _narrowDialWidth = NarrowDialWidthHm*(float)_sizeCorrectionFactor;
            _gapWidth = GapWidthHm*(float)_sizeCorrectionFactor;
            // Integer division gives 500 before scaling, so the half gap is 500 units at factor
            // 1.0.
            _minGapWidth = (GapWidthHm/2)*(float) _sizeCorrectionFactor;
            // At factor 1.0, this is 3500*2 + 5000 + 500 = 12500 units.
            _compressionDepthWidth = _narrowDialWidth*2 + _wideDialWidth + _minGapWidth;
            _verticalIndent = VerticalIndentHm*(float)_sizeCorrectionFactor;
        }

        /// <summary>
        /// Rejects page numbers outside 1 to 2 before touching the graphics state. It then draws
        /// page 1 or 2 in Himetric with antialiasing and restores the state in finally.
        /// </summary>
        private void PrintPage(IGraphics graphics, int pageNumber)
        {
            _graphics = graphics;
            if (pageNumber <= 0 || pageNumber > PageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }
            AbstractGraphicsState state = _graphics.Save();
            try
            {
                _graphics.SetMapMode(MappingModes.Himetric);
                _graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
                if (pageNumber == 1)
                {
                    PrintPerformancePage();
                }
                else
                {
                    PrintWaveformsPage();
                }
            }
            finally
            {
                _graphics.Restore(state);
            }
        }

        /// <summary>
        /// Draws both pages onto one surface. BeginPrinting restores the original state, so
        /// Himetric and antialiasing are set again here. After the statistics are drawn, their
        /// logical bottom is converted back to device coordinates and becomes the top of the
        /// waveform area.
        /// </summary>
        public void Draw(IGraphics graphics, int top, int left, int bottom, int right)
        {
            BeginPrinting(graphics, top, left, bottom, right);
            AbstractGraphicsState state = _graphics.Save();
            _graphics.SetMapMode(MappingModes.Himetric);
            _graphics.SetSmoothingMode(SmoothingMode.AntiAlias);
            PrintPerformancePage();
            Rect performancePageRect = _printingRectangleHm;
            graphics.LogicPtsToDevicePtsRect(ref performancePageRect);
            _rawDataArea.Top = performancePageRect.Bottom;
            PrintWaveformsPage();
            _graphics.Restore(state);
        }

        /// <summary>
        /// Returns the device-unit height needed for the condensed waveforms, or 0 when lead 221 is
        /// absent or has no segments. The section count is the span from power-on to the end of the
        /// segment at index 1, divided by GridDuration, rounded up and capped at 4. For a 1000 s
        /// span, 1000/900 rounds up to 2 sections.
        /// </summary>
        public float MeasureCondensedWaveformsSection(IGraphics graphics)
        {
            IWaveform wf;
            int sections;
            if (_deviceEpisode.Report().Waveforms().FindLead(221, out wf) && wf.Segments().Count > 0)
            {
                double span = (wf.Segments()[1].EndDate - _deviceEpisode.Report().PowerOnDateTime).TotalSeconds;
                sections = (int)Math.Ceiling(span / GridDuration);
                const int maxSections = 4;
                if (sections > maxSections)
                {
                    sections = maxSections;
                }
            }
            else
            {
                return 0;
            }

            ICalibrationSetting cs = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.
                Calibration.GetCalibrationSetting(graphics.Resolution.Width, graphics.Resolution.Height);
            // No calibration setting for this resolution leaves the factor at 1, and a CalFactor
            // of 10000 also gives 1.
            double calibrationFactor = cs == null ? 1 : cs.CalFactor/10000;
            AbstractGraphicsState state = graphics.Save();
            float res;
            try
            {
                graphics.SetMapMode(MappingModes.Himetric);
                // With recoil off and 2 sections, the logical height is 5750 * 2 = 11500 times the
                // calibration factor.
                int sweepSpeedMMpSec = IsRecoilFeatuerOn ? 6250 : 5750;
                var point = new PointF(0, (float)(sweepSpeedMMpSec * sections * calibrationFactor));
                graphics.LogicPtsToDevicePtsPtf(ref point);
                // Abs is needed because Himetric y points up while device y points down, so the
                // converted height can come out negative.
                res = Math.Abs(point.Y);
            }
            finally
            {
                graphics.Restore(state);
            }
            return res;
        }
    }
}
