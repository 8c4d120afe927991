namespace ObroRo.CodeStat.UI.Controls
{
    /// <summary>
    /// The view a case view opens with.
    /// </summary>
    public enum CaseViewMode
    {
        None,
        Waveforms,
        CPR,
        DataEntry
    }
}
