/*
 * Draws filled bars over runs of compressions with poor recoil, clipped to the sample window from
 * FirstSampleNumber to LastSampleNumber, and draws the grid label. Whether the grid can be shown
 * depends on a feature key that is read once. DrawData walks the compressions in order and tracks
 * one open run at a time. FillIndication turns a run's sample numbers into a rectangle measured
 * from Left. In summary mode the grid lines are not drawn, the label uses its own layout, and
 * LabelWidth is recorded.
 */
using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.TrueCPRStatistics;

namespace ObroRo.TrueCPRViewCtrl
{
    internal class RecoilIndicationGrid : GridBase
    {
        #region Fields

        /// <summary>
        /// Null until Visible is first set to true; the feature check result is then cached for the
        /// life of the instance.
        /// </summary>
        private bool? _isRecoilFeatureOn;
        private bool _visible;

        #endregion

        #region Public and internal properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ObroRo.TrueCPRViewCtrl.RecoilIndicationGrid"/> is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        internal override bool Visible
        {
            get
            { 
                return _visible;
            }
            set
            {
                // Hiding always succeeds and never queries the feature key.
                if (!value) 
                {
                    _visible = false;
                    return;
                }

                // Either the feature is on or off. This will not change even if we connect another defibrillator client.
                if (!_isRecoilFeatureOn.HasValue)
                {
                    var featureKeyInfo = Parameters.Settings.FeatureInfo.FeatureKeyInfo;
                    // Read lazily, so Parameters.Settings must be available the first time Visible
                    // is set to true.
                    _isRecoilFeatureOn = featureKeyInfo.IsEnabled(global::Common.FeatureKey.Abstract.TraitTypeEnum.DisplayRecoilData);
                }

                // When the feature is off, setting true leaves _visible unchanged, so it stays
                // false.
                if (_isRecoilFeatureOn.Value)
                {
                    _visible = true;
                }
            }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        internal override double Height
        {
            get
            {
                if (!Visible)
                {
                    return 0.0;
                }

                if (!Parameters.IsSummary)
                {
                    // In real-time mode all grids have the same height.
                    return Parameters.BoxHeightCalibratedHm;
                }

                // Fixed summary height. In real-time mode the calibrated box height is used
                // instead, and a hidden grid reports 0.
                const int SummaryHeight = 200;
                return SummaryHeight;
            }
        }

        /// <summary>
        /// Gets or sets the last sample number.
        /// </summary>
        internal int LastSampleNumber { get; set; }

        /// <summary>
        /// Gets or sets the first sample number.
        /// </summary>
        internal int FirstSampleNumber { get; set; }

        /// <summary>
        /// Gets the label width.
        /// </summary>
        internal int LabelWidth { get; private set; }

        #endregion

        #region Protected and internal methods

        internal override void DrawData<T>(T data, double xFactor, double top, Pen pen)
        {
            // Only an IList<Compression> is drawn; any other data type, or an empty list, draws
            // nothing.
            var compressions = data as System.Collections.Generic.IList<Compression>;
            if (compressions == null || compressions.Count == 0) return;

            using (var brush = new SolidBrush(pen.Color))
            {
                // Start of the indication.
                long indicationStart = -1;

                // Sample number of the last compression in the indication.
                long lastIndicationSampleNumber = -1;

                foreach (var compression in compressions)
                {
                    // When no run is open, the first compression past LastSampleNumber ends the
                    // loop.
                    if (indicationStart < 0 && compression.SampleNumber > LastSampleNumber)
                    {
                        break;
                    }

                    // A bad recoil opens a run at its own sample number.
                    if (!compression.GoodRecoil && indicationStart < 0) 
                    {
                        indicationStart = compression.SampleNumber;
                    }

                    if (indicationStart >= 0)
                    {
                        // An open run closes at the next good recoil, or at the first compression
                        // beyond the window.
                        if (compression.GoodRecoil || compression.SampleNumber > LastSampleNumber)
                        {
                           // Here lastIndicationSampleNumber is still the previous compression's
                           // sample. Example with First=1000 and Last=5000: bad recoils at 900 and
                           // 1100, then a good one at 1300. The run opens at 900; at 1300 the
                           // previous sample is 1100, which is greater than 1000, so the start is
                           // clipped to 1000 and the bar spans 1000–1100. If the run closes on a
                           // bad recoil past the window, the bar extends to LastSampleNumber
                           // instead.
                           if (lastIndicationSampleNumber > FirstSampleNumber) // if there is a good recoil after this indication start
                            {
                                if (indicationStart < FirstSampleNumber)
                                {
                                    indicationStart = FirstSampleNumber;
                                }
                                if (!compression.GoodRecoil)
                                {
                                   lastIndicationSampleNumber = LastSampleNumber;
                                }

                               FillIndication(brush, indicationStart, lastIndicationSampleNumber, xFactor, top);
                            }

                            // Resetting lets the next bad recoil open a new run. With no run open,
                            // the next compression past the window breaks the loop.
                            indicationStart = -1;
                        }
                    }

                    // Updated after the checks, so the checks above always see the previous
                    // compression.
                    lastIndicationSampleNumber = compression.SampleNumber;
                }

                // A run still open when the list ends is drawn up to the last compression.
                if (indicationStart >= 0 && lastIndicationSampleNumber > FirstSampleNumber)
                {
                    // Clipping keeps the bar's x offset from starting before Left.
                    if (indicationStart < FirstSampleNumber)
                    {
                        indicationStart = FirstSampleNumber;
                    }

                    FillIndication(brush, indicationStart, lastIndicationSampleNumber, xFactor, top);
                }
            }
        }

        private void FillIndication(Brush brush, long indicationStart, long lastIndicationSampleNumber, double xFactor, double top)
        {
            // A 50-unit minimum keeps single-compression runs visible. When start equals end, the
            // computed width is 0, so 50 is used.
            var width = System.Math.Max((float) ((lastIndicationSampleNumber - indicationStart)*xFactor), 50);

            // x is Left plus the samples since FirstSampleNumber times xFactor. The bar spans
            // vertically from top - Height to top.
            var rect = new CSS.Renderer.ComTypes.RectangleF(
                (float) (Left + (indicationStart - FirstSampleNumber)*xFactor),
                (float) (top - Height),
                width, (float) Height);
            Parameters.Graphics.FillRectangleF(brush, rect);
        }

        protected override void DrawLeftLabels(double top, double bottom, Pen gridPen, Font font, double leftLabelsWidthHm)
        {
            // no left labels for this grid.
        }

        protected override void DrawLeadLabel(double top, double bottom, Pen pen, Font font, double leftLabelsWidthHm)
        {
            if (!Parameters.IsSummary)
            {
                // Remove \r\n from the grid label.
                GridLabel = GridLabel.Replace("\r\n", " ");
                base.DrawLeadLabel(top, bottom, pen, font, leftLabelsWidthHm);
                return;
            }

            // In summary mode the label sits just left of Left, offset from top by
            // LongLugLengthHm. Its box is widened by a 2% margin on each side: a 500-wide extent
            // gives a 10 margin and a 520-wide box.
            var extent = Parameters.Graphics.GetTextExtent(GridLabel, font); 

            // Bottom-left corner of the label.
            var leftCorner = (int)Left - extent.Width;
            var bottomLeftCorner = (int)(top + Parameters.LongLugLengthHm);

            using (var format = new StringFormat())
            {
                format.LineAlignment = StringAlignment.Near;
                format.Alignment = StringAlignment.Near;

                var margin = extent.Width * 0.02f;
                var textRectWidth = extent.Width + (margin * 2.0f);

                var rect = new CSS.Renderer.ComTypes.Rect(leftCorner, bottomLeftCorner, leftCorner + (int)(textRectWidth + 0.5), bottomLeftCorner + extent.Height);

                Parameters.Graphics.DrawStringRect(GridLabel, font, Brushes.Black, rect, format);
            }

            // Set only in summary mode, and it holds the text width without the margins.
            LabelWidth = extent.Width;
        }

        protected override void DrawGrid(double left, double top, double right, double bottom, Pen pen)
        {
            // Grid lines appear only in real-time mode; summary output shows only the bars and the
            // label.
            if (!Parameters.IsSummary)
            {
                base.DrawGrid(left, top, right, bottom, pen);
            }
        }

        #endregion
    }
}
