namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Defines how a window is requested to close.
    /// </summary>
    public enum WindowCloseRequest
    {
        /// <summary>
        /// First member, so an unset field means no close request.
        /// </summary>
        NotRequested,
        CloseWindow,
        CloseModalDialogWithResultOfTrue,
        CloseModalDialogWithResultOfFalse
    }
}
