using System.Windows;
using ObroRo.Common.Presentation.InputEvents;

namespace ObroRo.Common.Presentation.InputEvents
{
    /// <summary>
    /// It defines whenever an object should capture the mouse inside or not.
    /// Use this to business logic to define whenever to respond to mouse input though this object.
    /// Usually if this object request capturing and we already have an another object capturing,
    /// such request would be rejected.
    /// </summary>
    public enum MouseCaptureBehavior
    {
        /// <summary>No behavior.</summary>
        None,
        /// <summary>Request the mouse capture.</summary>
        CaptureMouse,
        /// <summary>Release the mouse capture, if this object captures the mouse inside.</summary>
        ReleaseMouseCapture
    }
}
