/*
 * Describes one CPR period of the grid to COM clients. Its start time, duration, number and
 * shading are settable, while LinesCount is read-only.
 */
using System;
using System.Runtime.InteropServices;

using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView
{
    [ComVisible( true ), InterfaceType( ComInterfaceType.InterfaceIsDual )]
    [Guid( "7085EF6C-8CCA-4294-9CE3-A946D5A18839" )]
    public interface ICPRQuikViewPeriod
    {
        [DispId( 301 )]
        int LinesCount { get; }

        [DispId( 302 )]
        double StartTime { get; set; }

        [DispId( 303 )]
        double Duration { get; set; }

        [DispId( 304 )]
        int Number { get; set; }

        [DispId( 305 )]
        CPRViewPeriodShading Shading{ get; set; }
    }
}
