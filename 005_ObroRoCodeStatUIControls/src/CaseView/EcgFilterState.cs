namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    /// <summary>
    /// State of an ECG filter for a report: not available, available but not yet applied, or
    /// applied.
    /// </summary>
    public enum EcgFilterState
    {
        None,
        NotProcessed,
        Processed
    }
}
