using System;
using ObroRo.CodeStatDataModel;

namespace ObroRo.Common.Presentation.Timeline
{
	/// <summary>
    /// Defines types of vertical lines on time axis to use them in renderer.
    /// </summary>
    public enum TimelineMarkerType
    {
        /// <summary>
        /// First member, so an unset marker type means no marker line.
        /// </summary>
        None,
        PlaybackPosition,
        /// <summary>
        /// Both marker kinds sit at MarkerPosition. Only the kind of line differs.
        /// </summary>
        PausePosition,
        /// <summary>
        /// A marker the provider places itself (the TrueCPR view of 005); the navigation timeline
        /// shows it at the start.
        /// </summary>
        Custom
    }	
	#region Timeline intefaces

	/// <summary>
	/// Proivides time and position conversion along the timeline.
	/// </summary>
	public interface ITimelineProvider
	{
        /// <summary>
        /// Occurs when the global timeline bounds have been changed.
        /// (for example, when list of big[N]eighbor graphs have been changed).
        /// </summary>
		event EventHandler TimelineBoundsChanged;

		/// <summary>
		/// Occurs when the current viewport have been changed (Window switching or another method).
		/// </summary>
		event EventHandler ViewportBoundsChanged;

		/// <summary>
		/// Occurs when the timeline marker position has been changed (e.g. pause has been applied).
		/// </summary>
		event EventHandler MarkerChanged;

		/// <summary>
		/// Gets a time interval that contains the samples of the big source graph.
		/// Namely, this property encapsulates the first sample of the source graph's unit
		/// and the last sample of the last graph's unit among all chained source graphs.
		/// </summary>
        TimeInterval TimelineBounds { get; }

        /// <summary>
		/// Gets a time interval of the current big window.
        /// </summary>
        TimeInterval ViewportBounds { get; }

        /// <summary>
		/// Gets a time point of a moving vertical line (e.g. playback position or pause position).
        /// </summary>
        DateTime MarkerPosition { get; }

        /// <summary>
		/// Gets a type of timeline vertical line.
        /// </summary>
        TimelineMarkerType MarkerType { get; }
	}

	#endregion
}
