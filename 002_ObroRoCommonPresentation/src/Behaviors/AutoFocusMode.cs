namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    /// Defines when an element receives the keyboard focus automatically.
    /// </summary>
    public enum AutoFocusMode
    {
        /// <summary>
        /// First member, so an unset field means no automatic focus.
        /// </summary>
        Disabled,
        WhenShown,
        WhenShownOrEnabled
    }
}
