namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// How the waveforms view arranges its viewers.
    /// </summary>
    public enum WaveformsViewLayout
    {
        Portrait,
        Landscape
    }
}
