namespace ObroRo.CodeStat.Reports.Gauges.Abstract
{
    /// <summary>
    /// Abstraction for gauge entity to be used in the reporting library.
    /// </summary>
    public interface IGaugeEntity
    {
        string Label { get; }
        /// <summary>
        /// Value is numeric, while median and quartile arrive already formatted as strings.
        /// </summary>
        double Value { get; }
        string MedianStringValue { get; }
        string QuartileStringValue { get; }
    }
}
