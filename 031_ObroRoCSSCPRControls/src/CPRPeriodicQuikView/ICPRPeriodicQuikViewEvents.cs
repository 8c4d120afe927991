using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView
{
    /// <summary>
    /// Management interface for the CPR periodic quik view callbaks.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [Guid("2B9C4F15-E912-4C16-9D34-4F16BF71E0BA")]
    public interface ICPRPeriodicQuikViewEvents
    {
        /// <summary>
        ///  Navigates the specified position (in LifeNet time).
        /// </summary>
        /// <param name="position">The position.</param>
        [DispId(301)]
        void Navigate(DateTime position);

        /// <summary>
        /// Right button is released.
        /// </summary>
        [DispId(302)]
        void RButtonUp();

        /// <summary>
        /// Right button is pressed.
        /// </summary>
        [DispId(303)]
        void RButtonDown();
    }
}
