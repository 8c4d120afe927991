using ObroRo.TrueCPRStatistics;
using System.Collections.Generic;
using System.Drawing;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// Rate grid. In summary mode it smooths the rates and marks stretches that leave the grid with
    /// a thick line along the crossed edge.
    /// </summary>
    internal class CompressionRateGrid : CompressionGrid
    {
        #region Private fields

        /// <summary>
        /// Collection of points between TargetMax and the grid top edge.
        /// </summary>
        private readonly List<PointF> _overflowPoints = new List<PointF>();

        /// <summary>
        /// Collection of points between TargetMin and the grid bottom edge.
        /// </summary>
        private readonly List<PointF> _underPoints = new List<PointF>();

        /// <summary>
        /// Pen that will be used to draw the overflow.
        /// Must be disposed after drawing has finished.
        /// Is not null only when <see cref="Grid.ProcessPoint"/> is called.
        /// </summary>
        private Pen _overflowPen; 

        /// <summary>
        /// Value of <see cref="Top"/> retrieved in <see cref="BeforeDrawingData"/>;
        /// </summary>
        private double _top; 

        /// <summary>
        /// Previously used compression.
        /// </summary>
        private Compression? _lastCompression;

        #endregion

        #region Protected and internal methods.

        /// <summary>
        /// Real-time mode creates no pen, so _overflowPen stays null and ProcessPoint does nothing.
        /// </summary>
        protected override void BeforeDrawingData(double top, Pen waveformPen)
        {
            // Each pass smooths from its own first compression.
            _lastCompression = null;
            if (!Parameters.IsSummary)
            {
                return;
            }

            // Create the pen of width 80HM.
            _overflowPen = new Pen(waveformPen.Brush, 80);

            // Clears points left over from an earlier drawing pass.
            _overflowPoints.Clear();
            _underPoints.Clear();
            _top = top;
        }

        /// <summary>
        /// Releases the pen created in BeforeDrawingData. The null check covers real-time mode,
        /// where no pen was created.
        /// </summary>
        protected override void AfterDrawingDataFinally()
        {
            if (_overflowPen != null)
            {
                _overflowPen.Dispose();
                _overflowPen = null;
            }
        }

        /// <summary>
        /// Each rate moves only 30% of the way from the previously shown rate. A step across a
        /// target limit starts from that limit instead. Example: previous 100, new 120, TargetMax
        /// 110 gives 110 + 10 * 0.3 = 113.
        /// </summary>
        protected override double GetCompressionValue(Compression compression)
        {
            // In summary mode we need to make sure that data not violate print area borders because TrueCPR do not
            // allow overflow drawing.

            // These rules will be applied:
            // background: persent of limit violation = 30%,
            // if the compression (c) is in the safe zone (w) the next compressions (c' = c) must no avilate the limit,
            // if the loword limit is violated than movement direction is chaned to up until reaching (upTargetMin),
            // if the high limit is violated - direction will be changed to down util reaching (downTargetMax) or higher than (w)
            const float fraction = 0.3f;
            // The first compression, and the first after a pause, are returned unsmoothed and
            // start a new chain.
            if (_lastCompression.HasValue && !compression.IsFirstAfterCompressionPause)
            {
                var prevCompression = _lastCompression.Value;

                if (compression.Rate < TargetMin && prevCompression.Rate >= TargetMin)
                {
                    // if new cpr rate in TarInd and the previous compression was in the TarInd's safe zone  
                    // then no limit violation is allowed
                    prevCompression.Rate = TargetMin;
                }
                else if (compression.Rate > TargetMax && prevCompression.Rate <= TargetMax)
                {
                    // if new cpr rate in TarSup and the previous compression was in the TarInd's safe zone
                    // then no limit violation is allowed
                    prevCompression.Rate = TargetMax;
                }
                else if (compression.Rate >= TargetMin && compression.Rate <= TargetMax)
                {
                    // if new cpr rate is in the safe zone, then next compressions prohibit for the previous compression's
                    // to lie out the safe zone
                    if (prevCompression.Rate < TargetMin)
                    {
                        prevCompression.Rate = TargetMin;
                    }
                    else if (prevCompression.Rate > TargetMax)
                    {
                        prevCompression.Rate = TargetMax;
                    }
                }
                
                // compression is a local copy, so changing Rate affects only the returned and
                // stored value.
                compression.Rate = prevCompression.Rate + (compression.Rate - prevCompression.Rate) * fraction;
            }

            // Stores the smoothed rate, so the next call builds on what was displayed rather than
            // on the raw rate.
            _lastCompression = compression;
           
            return compression.Rate;
        }

        /// <summary>
        /// Points beyond either edge are collected at a fixed 40-unit offset from that edge. Each
        /// run is drawn as one thick line once the curve returns inside or the compression precedes
        /// a pause.
        /// </summary>
        protected override void ProcessPoint(ref PointF point)
        {
            if (!Parameters.IsSummary)
            {
                return;
            }

            // This method is called only when the pen is set.
            if(!_lastCompression.HasValue)
            {
                return;
            }

            if (point.Y > _top) // Under the top.
            {
                // Add the point at the top + small shift.
                _overflowPoints.Add(new PointF(point.X, (float)_top + 40));
            }

            // Draw inside the rage or end of the compression. Also valid if previous point was out of the rage.
            if (point.Y <= _top || _lastCompression.Value.IsLastBeforeCompressionPause)
            {
                // Flushing on the last compression before a pause keeps a run from joining across
                // the pause.
                DrawLine(_overflowPoints.ToArray(), _overflowPen);
                _overflowPoints.Clear();
            }

            if (point.Y < (_top - Height)) // Under the bottom.
            {
                // Add the point at the bottom - small shift.
                _underPoints.Add(new PointF(point.X, (float)(_top - Height - 40)));
            }

            // Draw inside the rage or end of the compression. Also valid if previous point was out of the rage.
            if (point.Y >= (_top - Height) || _lastCompression.Value.IsLastBeforeCompressionPause)
            {
                DrawLine(_underPoints.ToArray(), _overflowPen);
                _underPoints.Clear();
            }
        }

        /// <summary>
        /// Flushes runs still open when the data ends.
        /// </summary>
        protected override void AfterDrawingData()
        {
            DrawLine(_overflowPoints.ToArray(), _overflowPen);
            DrawLine(_underPoints.ToArray(), _overflowPen);
        }

        #endregion
    }
}
