/*
 * Defines the dual COM interface a client uses to fill the periodic CPR grid. The client sets
 * time-line parameters, adds periods and timed events or intervals, and clears the content.
 * Offsets and durations arrive as doubles rather than DateTime or TimeSpan, colors as integers and
 * labels as strings, so every argument is a plain Automation type.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView
{
    /// <summary>
    /// COM clients bind to the Guid and to each DispId number, so changing either breaks clients
    /// built against the current values.
    /// </summary>
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("763D5666-6687-48A0-BE98-0B37FDBBBAD5")]
    public interface ICPRPeriodicQuikViewGrid
    {
        // Time line parameters    
        [DispId(301)]
        DisplayTimeMode TimeDisplayMode { get; set; }
        [DispId(302)]
        DateTime TimeLineZeroTime { get; set; }
        [DispId(303)]
        double TimeAdjustment { get; set; }
        
        [DispId(304)]
        void SuspendLayout();
        [DispId(305)]
        void ResumeLayout();

        // CPR periods
        [DispId(306)]
        ICPRQuikViewPeriod AddPeriod();
        
        [DispId(307)]
        int FirstPeriodNumber { get; set; }

        // Events and intervals
        [DispId(308)]
        void AddChestCompression(double oleTimeOffset);

        [DispId(309)]
        void AddVentilation(double oleTimeOffset);

        /// <summary>
        /// A shock carries a number as well as its offset, while a user-entered shock carries only
        /// an offset.
        /// </summary>
        [DispId(310)]
        void AddShock(double oleTimeOffset, int number);

        [DispId(311)]
        void AddTimeLineEvent(double oleTimeOffset, int oleColor, string label);

        [DispId(312)]
        void AddValidDataStateInterval(double oleTimeOffset, double oleTimeDuration);

        [DispId(313)]
        void AddNonImpedanceInterval(double oleTimeOffset, double oleTimeDuration);
        
        [DispId(314)]
        void AddROSCInterval(double oleTimeOffset, double oleTimeDuration);
        
        /// <summary>
        /// Besides its offset and duration, each AED analysis interval also carries a number.
        /// </summary>
        [DispId(315)]
        void AddAEDAnalysisInterval(double oleTimeOffset, double oleTimeDuration, int number);

        [DispId(316)]
        void AddAEDPromptedInterval(double oleTimeOffset, double oleTimeDuration);

        [DispId(317)]
        void AddStartEvent(double oleTimeOffset);

        [DispId(318)]
        void AddStopEvent(double oleTimeOffset);

        [DispId(319)]
        void AddPowerOnEvent(double oleTimeOffset);
        
        // Others        
        [DispId(320)]
        void Clear();

        [DispId(321)]
        void AddOperatorAnnotation(double oleTimeOffset, int number);
        
        [DispId(322)]
        void AddChestCompressionsInterval(double oleTime, double oleTimeDuration);

        [DispId(323)]
        void AddUserEnteredShock(double oleTimeOffset );
        
        /// <summary>
        /// This member has no DispId attribute, so the interop layer assigns its dispatch ID.
        /// </summary>
        bool DeviceAnnotationsVisible { get; set; }
        
    }
}
