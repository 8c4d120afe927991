/*
 * Dispatch-only event interface for the trend control: a navigate request carrying a device-time
 * position, and right mouse button up and down.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls.Trend
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("0C56DC8A-7346-4188-A191-82C5897A9B52")]
    public interface ITrendEvents
    {
        [DispId(301)]
        void Navigate(DateTime positionDeviceTime);
        [DispId(302)]
        void RButtonUp();
        [DispId(303)]
        void RButtonDown();
    }
}
