namespace ObroRo.SDK.Extended.CaseModel
{
    using System;
    using ObroRo.SDK.CaseModel;

    /// <summary>
    /// This interface is used to extend CPR burst (shock) statistics with additional shock event information.
    /// </summary>
    public interface ICprShockPauseStatisticsItemEx : ISdkEntity
    {
        /// <summary>
        /// Gets the device time (already adjusted for time changes).
        /// </summary>
        DateTime DeviceTime { get; }

        /// <summary>
        /// Gets the time adjusted to the expected elapsed time since the start of the case (eliminating discontinuities caused by time changes).
        /// </summary>
        DateTime AdjustedTime { get; }

        /// <summary>
        /// Gets the shock number. Shocks whose burst cannot be determined have a <b>null</b> value.
        /// </summary>
        int? ShockNumber { get; }

        /// <summary>
        /// Gets the shock energy level. A value of -1 indicates energy was requested.
        /// </summary>
        int Energy { get; }

        /// <summary>
        /// Gets the formatted energy.
        /// </summary>
        string FormattedEnergy { get; }

        /// <summary>
        /// Gets the pre-shock pause. This will be <b>null</b> if the pause duration cannot be determined.
        /// </summary>
        TimeSpan? PreShockPause { get; }

        /// <summary>
        /// Gets the post-shock pause. This will be <b>null</b> if the pause duration cannot be determined.
        /// </summary>
        TimeSpan? PostShockPause { get; }
    }
}
