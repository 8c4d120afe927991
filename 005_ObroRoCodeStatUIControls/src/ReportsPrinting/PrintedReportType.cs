namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting
{
    /// <summary>
    /// The reports of a case that the case reports settings offer for printing.
    /// </summary>
    public enum PrintedReportType
    {
        Unspecified,
        ContinuousECG,
        ContinuousComplete,
        ContinuousSummary,
        TwelveLead,
        TrendSummary,
        CodeSummary,
        TestLog,
        TrueCPR,
        CprByMinute,
        CprByPeriod
    }
}
