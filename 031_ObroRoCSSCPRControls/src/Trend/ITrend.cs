/*
 * Lets a COM client configure and fill a trend chart. The client sets the time range and display
 * mode, title, integer colors and value scale. It then adds CPR periods and low/high trend values,
 * which can be cleared separately. NoData is the only read-only member.
 */
using System.Runtime.InteropServices;
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.Trend
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("D01D568E-B4CA-4B56-841A-27A13BA4923A")]
    [ComVisible(true)]
    public interface ITrend
    {
        [DispId(301)]
        DateTime StartDeviceTime { get; set; }

        /// <summary>
        /// Durations, time adjustments and the expected spacing between values are OLE-suffixed
        /// doubles, while the start is a DateTime.
        /// </summary>
        [DispId(302)]
        double DurationOLE { get; set; }

        [DispId(303)]
        double TimeAdjustmentOLE { get; set; }

        [DispId(304)]
        DisplayTimeMode TimeDisplayMode { get; set; }

        [DispId(305)]
        string Title { get; set; }

        [DispId(306)]
        double ExpectedTimeBetweenValuesOLE { get; set; }

        [DispId(307)]
        int BorderColorOLE { get; set; }

        [DispId(308)]
        int GridColorOLE { get; set; }

        [DispId(309)]
        int ValueBarColorOLE { get; set; }

        [DispId(310)]
        int PeriodColorLightOLE { get; set; }

        [DispId(311)]
        int PeriodColorDarkOLE { get; set; }

        [DispId(312)]
        int BackgroundColorOLE { get; set; }
        
        [DispId( 313 )]
        bool NoData { get; }
                
        /// <summary>
        /// The layout and content methods use the 401 to 408 DispId range, apart from the
        /// properties at 301 to 313.
        /// </summary>
        [DispId( 401 )]
        void SuspendControlLayout();

        [DispId( 402 )]
        void ResumeControlLayout();

        /// <summary>
        /// Each period takes its start as a device DateTime but its length as a double, matching
        /// DurationOLE.
        /// </summary>
        [DispId( 403 )]
        void AddCPRPeriod(DateTime startDeviceTime, double oleTimeDuration, int number, CPRViewPeriodShading periodShading);

        /// <summary>
        /// Each trend value is a range from valueLow to valueHigh at one device time.
        /// </summary>
        [DispId( 404 )]
        void AddTrendValue(DateTime deviceTime, double valueLow, double valueHigh);

        [DispId( 405 )]
        void SetScale(double minValue, double maxValue);

        [DispId( 406 )]
        void ClearTrendValues();

        [DispId( 407 )]
        void ClearCPRPeriods();

        [DispId( 408 )]
        void Invalidate( bool invalidateChildren );
    }
}
