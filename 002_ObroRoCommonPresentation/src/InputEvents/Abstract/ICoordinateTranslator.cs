using System.Windows;

namespace ObroRo.Common.Presentation.InputEvents.Abstract
{
	/// <summary>
    /// A mediator to provide better platform interoperability by combination of INPE-level interface and platform-dependant translator.
    /// </summary>
    public interface ICoordinateTranslator
    {
        /// <summary>
        /// Converts pixel absolute coordinate in specified control to relative coordinate of this system value storage.
        /// </summary>
        /// <param name="control">Specified control to measure absolute pixel coordinate.</param>
        /// <param name="x">X-coordinate on this control in pixels.</param>
        /// <param name="y">Y-coordinate on this control in pixels.</param>
        void ControlToRelative(FrameworkElement control, ref double x, ref double y);
        
        /// <summary>
        /// Converts relative coordinate from this system value storage to absolute coordinate of the specified control.
        /// </summary>
        /// <param name="control">Specified control to measure absolute pixel coordinate.</param>
        /// <param name="x">X-coordinate on this control in pixels.</param>
        /// <param name="y">Y-coordinate on this control in pixels.</param>
        void RelativeToControl(FrameworkElement control, ref double x, ref double y);
    }
}
