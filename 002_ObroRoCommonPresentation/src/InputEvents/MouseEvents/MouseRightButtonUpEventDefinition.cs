using System.Windows;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.InputEvents.MouseEvents
{
    /// <summary>
    /// Represents a right-mouse button up event definition.
    /// <seealso cref="System.Windows.UIElement.MouseRightButtonUp" />
    /// </summary>
    public sealed class MouseRightButtonUpEventDefinition : MouseEventDefinition
    {
        /// <summary>
        /// Registers the event handler with the provided event source.
        /// </summary>
        /// <param name="eventSource">The event source.</param>
        protected override void RegisterEventHandler(FrameworkElement eventSource)
        {
            eventSource.MouseRightButtonUp += MouseEventHandler;
        }

        /// <summary>
        /// Unregisters the event handler from the provided event source.
        /// </summary>
        /// <param name="eventSource">The event source.</param>
        protected override void UnregisterEventHandler(FrameworkElement eventSource)
        {
            // This must remove the same handler that RegisterEventHandler added. Otherwise the
            // source keeps calling, and keeps a reference to, this definition.
            eventSource.MouseRightButtonUp -= MouseEventHandler;
        }
    }
}
