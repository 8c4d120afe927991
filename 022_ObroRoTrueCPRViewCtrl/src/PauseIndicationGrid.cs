using System.Collections.Generic;
using System.Drawing;
using ObroRo.TrueCPRStatistics;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// Draws one bar per compression pause, from the last compression before the pause to the
    /// first one after it, clipped to the window between FirstSampleNumber and LastSampleNumber.
    /// </summary>
    internal class PauseIndicationGrid : GridBase
    {
        #region Public and internal properties

        /// <summary>
        /// Gets the height: one box in real-time mode, a fixed height in summary mode, the same
        /// as the recoil indication.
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
                    return Parameters.BoxHeightCalibratedHm;
                }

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

        #endregion

        #region Protected and internal methods

        internal override void DrawData<T>(T data, double xFactor, double top, Pen pen)
        {
            var compressions = data as IList<Compression>;
            if (compressions == null || compressions.Count == 0) return;

            // The caller passes no colour for this grid; the bars take the scheme's pause colour.
            using (var brush = new SolidBrush(Parameters.PauseIndicationColor))
            {
                long pauseStart = -1;
                foreach (var compression in compressions)
                {
                    if (pauseStart >= 0)
                    {
                        // The pause ends at this compression; only its part inside the window is
                        // drawn.
                        long start = System.Math.Max(pauseStart, FirstSampleNumber);
                        long end = System.Math.Min(compression.SampleNumber, LastSampleNumber);
                        if (end > start)
                        {
                            var rect = new CSS.Renderer.ComTypes.RectangleF(
                                (float) (Left + (start - FirstSampleNumber)*xFactor),
                                (float) (top - Height),
                                (float) ((end - start)*xFactor), (float) Height);
                            Parameters.Graphics.FillRectangleF(brush, rect);
                        }
                        pauseStart = -1;
                    }

                    if (compression.SampleNumber > LastSampleNumber)
                    {
                        break;
                    }

                    if (compression.IsLastBeforeCompressionPause)
                    {
                        pauseStart = compression.SampleNumber;
                    }
                }
            }
        }

        protected override void DrawLeftLabels(double top, double bottom, Pen gridPen, Font font, double leftLabelsWidthHm)
        {
            // no left labels for this grid.
        }

        protected override void DrawLeadLabel(double top, double bottom, Pen pen, Font font, double leftLabelsWidthHm)
        {
            if (!Parameters.IsSummary)
            {
                using (var labelPen = new Pen(Parameters.PauseIndicationColor))
                {
                    base.DrawLeadLabel(top, bottom, labelPen, font, leftLabelsWidthHm);
                }
                return;
            }

            // In summary mode the label starts leftLabelsWidthHm left of the grid: under the recoil
            // label when that is shown, otherwise at the start of the label column.
            Parameters.Graphics.DrawString2F(GridLabel, font, Brushes.Black, (float) (Left - leftLabelsWidthHm), (float) (top + Parameters.LongLugLengthHm));
        }

        protected override void DrawGrid(double left, double top, double right, double bottom, Pen pen)
        {
            // Summary mode draws no grid lines, only the bars and the label.
            if (!Parameters.IsSummary)
            {
                base.DrawGrid(left, top, right, bottom, pen);
            }
        }

        #endregion
    }
}
