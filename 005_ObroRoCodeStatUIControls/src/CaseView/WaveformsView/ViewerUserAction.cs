namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// The mouse action on the continuous viewer that the view hands to its view model.
    /// </summary>
    public enum ViewerUserAction
    {
        WaveformClicked,
        ButtonDown,
        ButtonUp,
        CursorMoved
    }
}
