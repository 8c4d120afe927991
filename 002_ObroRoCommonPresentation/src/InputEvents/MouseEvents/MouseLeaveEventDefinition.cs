using System.Windows;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.InputEvents.MouseEvents
{
    /// <summary>
    ///   Describes a MouseLeave event.
    /// </summary>
    public sealed class MouseLeaveEventDefinition : MouseEventDefinition
    {
        #region Protected methods
        /// <summary>
        ///   Registers to a MouseLeave event.
        /// </summary>
        /// <param name="eventSource">
        ///   The UI element.
        /// </param>
        protected override void RegisterEventHandler(FrameworkElement eventSource)
        {
            eventSource.MouseLeave += MouseEventHandler;
        }

        /// <summary>
        ///   Unregisters from the MouseLeave event.
        /// </summary>
        /// <param name="eventSource">
        ///   The UI element.
        /// </param>
        protected override void UnregisterEventHandler(FrameworkElement eventSource)
        {
            // Delegate removal compares target and method, so this removes the handler added in
            // RegisterEventHandler. Without a prior registration, it does nothing.
            eventSource.MouseLeave -= MouseEventHandler;
        }

        /// <summary>
        /// Mouse leave event always return null since position is not available.
        /// </summary>
        /// <param name="e">
        ///   Mouse event args.
        /// </param>
        /// <param name="eventSource">
        ///   The control instance.
        /// </param>
        /// <returns>
        /// Returns null always as the position information is not available in mouse leave event.
        /// </returns>
        protected override Point? GetCursorPosition(MouseEventArgs e, FrameworkElement eventSource)
        {
            // Consumers of MouseLeave events get no position and must handle null.
            return null;
        }
        #endregion
    }
}
