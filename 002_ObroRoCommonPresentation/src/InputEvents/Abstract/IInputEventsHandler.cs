namespace ObroRo.Common.Presentation.InputEvents.Abstract
{
	/// <summary>
    /// The interface that have to be inherited by all platform-dependant classes that are capable of handling input.
    /// Usually is is assumed to be implemented by some native control, e.g. WaveComponent.
    /// It includes method that unifies input handling and general calculates of
    /// gesture recognition is handled by platform-independent module.
    /// </summary>
    public interface IInputEventsHandler
    {
        /// <summary>
        /// Handles any input event.
        /// </summary>
        /// <param name="eventDescriptor">Event that is do be processed.</param>
        void InputEvent(InputEventDescriptor eventDescriptor);
    }
}
