namespace ObroRo.CodeStat.UI.Controls.ReportsPrinting
{
    /// <summary>
    /// The cardiac summary reports printed over the cases of the case list.
    /// </summary>
    public enum CardiacReportsType
    {
        CardiacArrestReport,
        CardiacSurvivalReport,
        CardiacMyocardialReport
    }
}
