/*
 * WPF value converter between a time-of-day TimeSpan and a DateTime, for bindings whose source and
 * target may each be nullable. The instance methods check the value and target types, map null to
 * null, and leave the actual mapping to the static Convert and ConvertBack helpers.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Converts <see cref="TimeSpan"/> value to the <see cref="DateTime"/> value and backward.
    /// The date part is ignored.
    /// </summary>
    [ValueConversion(typeof(TimeSpan), typeof(DateTime))]
    [ValueConversion(typeof(TimeSpan?), typeof(DateTime))]
    [ValueConversion(typeof(TimeSpan), typeof(DateTime?))]
    [ValueConversion(typeof(TimeSpan?), typeof(DateTime?))]
    public class TimeOfDayToDateTimeConverter : IValueConverter
    {
        #region Static members

        /// <summary>
        /// Builds a DateTime on 0001-01-01 from the hour, minute, second and millisecond
        /// components, so any day part is dropped: 1.02:30:00 becomes 02:30 on that date.
        /// </summary>
        public static DateTime Convert(TimeSpan value)
        {
            return new DateTime(1, 1, 1, value.Hours, value.Minutes, value.Seconds, value.Milliseconds);
        }

        public static TimeSpan ConvertBack(DateTime value)
        {
            return value.TimeOfDay;
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null passes this check; any other value that is not a TimeSpan, or a target type
            // other than DateTime or DateTime?, throws ArgumentException.
            if (value != null && !(value is TimeSpan)) throw new ArgumentException(NonLocalizableStrings.TheValueMustBeTimeSpanError, "value");
            if (targetType != typeof(DateTime) && targetType != typeof(DateTime?)) throw new ArgumentException(NonLocalizableStrings.TheTargetMustBeDateTimeError, "targetType");

            var timeOfDay = (value == null) ? new TimeSpan?() : (TimeSpan)value;
            var result = !timeOfDay.HasValue ? new DateTime?() : Convert(timeOfDay.Value);

            if (targetType == typeof(DateTime))
            {
                // A non-nullable DateTime target cannot hold null, so a null source yields
                // UnsetValue instead.
                if (!result.HasValue) return DependencyProperty.UnsetValue;
                return result.Value;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && !(value is DateTime)) throw new ArgumentException(NonLocalizableStrings.TheValueMustBeDateTimeError, "value");
            if (targetType != typeof(TimeSpan) && targetType != typeof(TimeSpan?)) throw new ArgumentException(NonLocalizableStrings.TheTargetMustBeTimeSpanError, "targetType");

            var date = (value == null) ? new DateTime?() : (DateTime)value;
            var result = !date.HasValue ? new TimeSpan?() : ConvertBack(date.Value);

            if (targetType == typeof(TimeSpan))
            {
                // The same rule applies backwards: null with a non-nullable TimeSpan target gives
                // UnsetValue, while a TimeSpan? target gets null.
                if (!result.HasValue) return DependencyProperty.UnsetValue;
                return result.Value;
            }
            return result;
        }

        #endregion
    }
}
