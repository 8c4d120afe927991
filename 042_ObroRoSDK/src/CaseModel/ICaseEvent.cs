using System.Runtime.InteropServices;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Represents a single event in the case that has occurred during a defibrillator/monitor
    /// or other LIFEPAK CORE® device’s durable case file and can have one or more values.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("E16210BC-5804-419D-AED6-1BBF6AFA57BF")]
    public interface ICaseEvent : ISdkEntity
    {
        /// <summary>
        /// Gets the type of this event.
        /// </summary>
        SdkEventType Type { get; }

        /// <summary>
        /// Gets the device/monitor’s internal clock time representing when an event occurred.
        /// </summary>
        SdkComNullableDateTime DeviceTime { get; }

        /// <summary>
        /// Gets the adjusted time of this event.
        /// </summary>
        SdkComNullableDateTime AdjustedTime { get; }

        /// <summary>
        /// Gets label of this event.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets user inserted note for this event.
        /// </summary>
        string Note { get; }

        /// <summary>
        /// Gets ID of the user which created this event.
        /// </summary>
        string ProviderId { get; }

        /// <summary>
        /// Gets list of values for this event.
        /// </summary>
        IEventValueList Values { get; }

        /// <summary>
        /// Gets list of vital signs for this event.
        /// </summary>
        IVitalSignList VitalSigns { get; }

        /// <summary>
        /// Gets the event string value by name.
        /// </summary>
        /// <param name="valueType">The name of a value.</param>
        /// <param name="defaultValue">If specified value not found, this value will be returned.</param>
        /// <returns>Found value or <paramref name="defaultValue"/>.</returns>
        string GetStringEventValueOrDefault(SdkEventValue valueType, string defaultValue);

        /// <summary>
        /// Gets the event boolean value by name.
        /// </summary>
        /// <param name="valueType">The name of a value.</param>
        /// <param name="defaultValue">If specified value not found, this value will be returned.</param>
        /// <returns>Found value or <paramref name="defaultValue"/>.</returns>
        bool GetBooleanEventValueOrDefault(SdkEventValue valueType, bool defaultValue);

        /// <summary>
        /// Gets the event int32 value by name.
        /// </summary>
        /// <param name="valueType">The name of a value.</param>
        /// <param name="defaultValue">If specified value not found, this value will be returned.</param>
        /// <returns>Found value or <paramref name="defaultValue"/>.</returns>
        int GetInt32EventValueOrDefault(SdkEventValue valueType, int defaultValue);

        /// <summary>
        /// Gets the formatted event value by name.
        /// </summary>
        /// <param name="valueType">The value.</param>
        /// <param name="defaultValue">If specified value not found, this value will be returned.</param>
        /// <returns>Found value or <paramref name="defaultValue"/>.</returns>
        /// <remarks>
        /// Formatted value is the <see cref="IEventValue.StringValue"/> property with good formatting.
        /// For example: for VALUE = "1.0", StringValue = "Gray", FormattedValue = "Auto ECG ON"
        /// </remarks>
        string GetFormattedEventValueOrDefault(SdkEventValue valueType, string defaultValue);

        /// <summary>
        /// Gets the formatted event vital by name.
        /// </summary>
        /// <param name="vitalType">The vital.</param>
        /// <param name="defaultValue">If specified value not found, this value will be returned.</param>
        /// <returns>Found value or <paramref name="defaultValue"/>.</returns>
        /// <remarks>
        /// Formatted value is the <see cref="IVitalSign.VitalUnitCode"/> property with <see cref="string.ToUpper()"/>.
        /// For example: "c" -> "C".
        /// </remarks>
        string GetFormattedEventVitalOrDefault(SdkEventValue vitalType, string defaultValue);
    }
}
