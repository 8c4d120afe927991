namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// What a click on the continuous viewer adds or removes.
    /// </summary>
    public enum WaveformAnnotationMode
    {
        None,
        QuickAnnotation,
        EditCEvents,
        EraseCEvents,
        EditVEvents,
        EditCPRBoundaries
    }
}
