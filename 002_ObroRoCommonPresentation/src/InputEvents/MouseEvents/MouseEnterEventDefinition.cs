namespace ObroRo.Common.Presentation.InputEvents.MouseEvents
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// This event definition represents the essential MouseEnter event.
    /// Since this event is only available for certain controls,
    /// the source must be of type 'FrameworkElement'.
    /// </summary>
    public sealed class MouseEnterEventDefinition : MouseEventDefinition
    {
        /// <summary>
        /// Registers the event at the specified event source.
        /// </summary>
        /// <param name="eventSource">The FrameworkElement which provides the event.</param>
        protected override void RegisterEventHandler(FrameworkElement eventSource)
        {
            // This must stay paired with the unsubscribe below, using the same handler instance,
            // or the element keeps the handler.
            eventSource.MouseEnter += this.MouseEventHandler;
        }

        /// <summary>
        /// Unregisters the event at the specified event source.
        /// </summary>
        /// <param name="eventSource">The FrameworkElement which provides the event.</param>
        protected override void UnregisterEventHandler(FrameworkElement eventSource)
        {
            eventSource.MouseEnter -= this.MouseEventHandler;
        }

        /// <summary>
        /// Gets the current cursor position in the specified framework element for the specified MouseEventArgs.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        /// <param name="eventSource">The frameworkelement from which the mouse position is retrieved.</param>
        /// <returns>
        /// The current cursor position in the specified framework element for the specified MouseEventArgs.
        /// </returns>
        protected override Point? GetCursorPosition(MouseEventArgs e, FrameworkElement eventSource)
        {
            // MouseEnter reports no cursor position here. Callers always get null from this
            // definition and must allow for it.
            return null;
        }
    }
    // End of class
}
// End of namespace
