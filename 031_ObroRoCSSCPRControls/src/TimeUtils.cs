/*
 * Formats values for display: durations through the shared converter and times of day with the
 * current culture's "T" long time pattern.
 */
using System;
using ObroRo.Common.Presentation.Converters;

namespace ObroRo.CSS.CPRControls
{
    internal sealed class TimeUtils
    {
        public static string TimeSpanToString(TimeSpan timeSpan)
        {
            return TimeSpanToStringConverter.Convert(timeSpan);
        }

        public static string TimeToString(DateTime time)
        {
            return time.ToString("T");
        }
    }
}
