namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// Defines case filter for CPR Summary report
    /// </summary>
    public enum CPRSummaryCaseFilter
    {
        /// <summary>
        /// Not set
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// Accept all cases
        /// </summary>
        All,

        /// <summary>
        /// Accept only cases that match CPR Summary criteria
        /// </summary>
        MatchCriteria,

        /// <summary>
        /// Accept only cases that do not match CPR Summary criteria
        /// </summary>
        DoNotMatchCriteria,

        /// <summary>
        /// Accept cases without CPR
        /// </summary>
        WithoutCPR
    }
}
