namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
    using System;

    /// <summary>
    /// Attribute class for specifying display priority when using the timeline calculator with a list of enumeration fields.
    /// </summary>
    /// <example>
    /// public enum CenterLocation
    /// {
    ///     /// &lt;summary>Unspecified.&lt;/summary>
    ///     [TimelineDisplayPriority(0)]
    ///     Unspecified,
    ///
    ///     /// &lt;summary>Rural&lt;/summary>
    ///     [TimelineDisplayPriority(2)]
    ///     Rural,
    ///
    ///     /// &lt;summary>Urban&lt;/summary>
    ///     [TimelineDisplayPriority(1)]
    ///     Urban
    /// }
    /// </example>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class TimelineDisplayPriorityAttribute : Attribute
    {
        /// <summary>
        /// Gets the value indicating the display priority.
        /// </summary>
        public int Priority { get; private set; }

        /// <summary>
        /// Constructs an instance of the <see cref="TimelineDisplayPriorityAttribute"/> class.
        /// </summary>
        /// <param name="priority">A value indication the display priority when using the timeline calculator.</param>
        public TimelineDisplayPriorityAttribute(int priority)
        {
            // The value is stored as given, with no range check. AllowMultiple is false, so each
            // enum field carries at most one priority.
            this.Priority = priority;
        }
    }
}
