namespace ObroRo.CodeStat.Reports.Gauges.Abstract
{
    /// <summary>
    /// Abstraction for gauge range entity to be used in the reporting library
    /// </summary>
    public interface IGaugeRangeEntity
    {
        /// <summary>
        /// MinValue and MaxValue bound the range; the scale has its own separate limits below.
        /// </summary>
        double MinValue { get; }
        double MaxValue { get; }
        bool IsRangeVisible { get; }
        double MinScaleValue { get; }

        double MaxScaleValue { get; }

        double LabelInterval { get; }
    }
}
