/*
 * Holds one gauge range as read-only values: the internal constructor sets all six once and the
 * private setters keep them fixed afterwards, so only this assembly can create one.
 */
using ObroRo.CodeStat.Reports.Gauges.Abstract;

namespace ObroRo.CodeStat.Reports.Gauges
{
    internal class GaugeRangeEntityImpl : IGaugeRangeEntity
    {
        /// <summary>
        /// Argument order differs from property order: visibility flag, scale bounds, value bounds,
        /// then label interval; values are stored exactly as given, without comparing them.
        /// </summary>
        internal GaugeRangeEntityImpl(bool isRangeVisible, double minScaleValue, double maxScaleValue, double minValue, double maxValue, double labelInterval)
        {
            this.MinScaleValue = minScaleValue;
            this.MaxScaleValue = maxScaleValue;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.IsRangeVisible = isRangeVisible;
            this.LabelInterval = labelInterval;
        }

        #region IGaugeRangeEntity Members

        public double MinValue { get; private set; }
        public double MaxValue { get; private set; }
        public bool IsRangeVisible { get; private set; }
        public double MinScaleValue { get; private set; }
        public double MaxScaleValue { get; private set; }
        public double LabelInterval { get; private set; }

        #endregion
    }
}
