namespace ObroRo.SDK.Extended.CaseModel
{
    using ObroRo.SDK.CPR.Statistics;

    /// <summary>
    /// This interface is used to extend CPR period statistics with additional period information.
    /// </summary>
    public interface ICprPeriodStatisticsEx : ICprPeriodStatistics
    {
        /// <summary>
        /// Gets the period start event.
        /// </summary>
        /// <value>
        /// The period start event.
        /// </value>
        ICaseEventEx PeriodStartEvent { get; }

        /// <summary>
        /// Gets the period stop event.
        /// </summary>
        /// <value>
        /// The period stop event.
        /// </value>
        ICaseEventEx PeriodStopEvent { get; }
    }
}
