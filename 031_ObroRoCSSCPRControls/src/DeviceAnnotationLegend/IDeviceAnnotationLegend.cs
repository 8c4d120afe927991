/*
 * Lets a COM client set the device annotation legend's text and request a repaint, optionally
 * including child controls.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls.DeviceAnnotationLegend
{
    [ComVisible( true ), InterfaceType( ComInterfaceType.InterfaceIsDual )]
    [Guid( "97A89AB2-6E37-46E8-8731-2E44BC261270" )]
    public interface IDeviceAnnotationLegend
    {
        [DispId( 300 )]
        string LegendText { get; set; }

        [DispId( 304 )]
        void Invalidate( Boolean invalidateChildren );
    }
}
